/*
 * Holds male and female graphics object lists set in the inspector.
 */
using UnityEngine;

public class MBPlayerGfxConfig : MonoBehaviour
{
    public GameObject[] MaleGfxItems;
    public GameObject[] FemaleGfxItems;
}
