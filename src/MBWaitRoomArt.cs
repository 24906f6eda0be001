/*
 * Adds three waiting behaviours to its object on wake.
 */
using UnityEngine;


public class MBWaitRoomArt : MonoBehaviour
{
void Awake()
{
	gameObject.AddComponent( "MBCameraWaiting" );
	gameObject.AddComponent( "MBPlayerWaiting" );
	gameObject.AddComponent( "MBElsePlayerWaiting" );
}
}
