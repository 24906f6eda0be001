/*
 * Adds the camera animation and play room behaviours on wake.
 */
using UnityEngine;


public class MBPlayRoomArt : MonoBehaviour
{
void Awake()
{
	gameObject.AddComponent( "MBCameraAnimation" );
	gameObject.AddComponent( "MBPlayRoom" );
}
}
