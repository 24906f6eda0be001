/*
 * Each late update, places this object at the screen point given by a 2D target's position times
 * screen size plus Offset, at a 3D target's camera depth, scaling with that depth and copying the
 * camera's rotation.
 */
using UnityEngine; 

public class MB2DFollower : MonoBehaviour 
{

	private Camera mainCamera = null;
	
	private Transform cachedTransform= null;	

	
	public Vector3 Offset = Vector3.zero;

	public Transform Target2D = null;

	public Transform Target3DForZOnly = null;

	public float ScaleAt1Z = 0;
	

	void Awake() 
	{ 
		cachedTransform = transform;
	} 
	
	void LateUpdate() 
	{ 
		if ((null == Target2D) || (null == Target3DForZOnly))
		{
			return;
		} 
		
		if ( null != mainCamera )
		{ 
			Vector3 shiftedScreenLocation = new Vector3( Target2D.position.x * Screen.width, Target2D.position.y * Screen.height, 0.0f ) + Offset;
			// Depth is the projection onto the camera's forward axis, not straight-line distance.
			float distanceX = Vector3.Dot(Target3DForZOnly.position - mainCamera.transform.position, mainCamera.transform.forward);						

			cachedTransform.position = mainCamera.ScreenToWorldPoint(
				new Vector3( shiftedScreenLocation.x, shiftedScreenLocation.y, distanceX ) );
			
			// ScaleAt1Z 0.1 at depth 20 gives scale 2.
			cachedTransform.localScale = new Vector3( ScaleAt1Z * distanceX, ScaleAt1Z * distanceX, ScaleAt1Z * distanceX );
			
			cachedTransform.rotation = mainCamera.transform.rotation;
			
		}
		else if (null == mainCamera)
		{
			// Positioning starts only on the frame after the camera is found.
			GameObject slfGo = GameObject.Find("FixedCamera");
			
			if( null != slfGo )
			{
				mainCamera = slfGo.camera;
			}
		}
	}
} 
