using UnityEngine;

/// <summary>
/// The component of a dance model that makes its effects to the music's beat. The game only turns
/// it off, while the model is bound to a player.
/// </summary>
public class MBController_BPM_CreateObject : MonoBehaviour
{
}
