// Stand-in for the MirrorReflection script (a planar mirror that renders the scene reflected into its
// material): the graphics level turns it on and off; it draws nothing.
using UnityEngine;

public class MirrorReflection : MonoBehaviour
{
}
