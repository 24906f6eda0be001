/*
 * Scrolls this object's main texture offset at the UVANI speeds once firstinterval seconds have
 * passed since Start; VECTOR3 and TRANSFORM are serializable settings groups. Offsets start at
 * zero rather than at the material's current offset.
 */
using UnityEngine;
using App;

[System.Serializable]
public class VECTOR3
{
	public bool animate = false;
	public Mode playMode = Mode.Single;
	public float valMin = 0f;
	public float valMax = 90;
	public float speed = 5;
}

[System.Serializable]
public class TRANSFORM
{
	public VECTOR3 x;
	public VECTOR3 y;
	public VECTOR3 z;
}

public class tp_UVanimatior : MonoBehaviour
{
	
	public float firstinterval = 5f;
public UVANI uvOffsetAnimation;
	private float _startTime;

	private float offsetX;
	private float offsetY;

	
	void Start( ){
		_startTime = Time.time; 
	}
	
	
	void Update (){
		if ((Time.time - _startTime) < firstinterval) return;
		
		if(uvOffsetAnimation.useXAnimation){
			offsetX += Time.deltaTime * uvOffsetAnimation.xScrollSpeed;
			// The remainder wraps values past 1 back toward 0; negative speeds give values in (-1,
			// 0].
			offsetX %= 1.0f;
		}
		if(uvOffsetAnimation.useYAnimation){
			offsetY += Time.deltaTime * uvOffsetAnimation.yScrollSpeed;
			offsetY %= 1.0f;
		}
		if(uvOffsetAnimation.useXAnimation || uvOffsetAnimation.useYAnimation){
			Material prMaterial = renderer.material;
			prMaterial.mainTextureOffset = new Vector2 (offsetX, offsetY);
		}
	}
}
