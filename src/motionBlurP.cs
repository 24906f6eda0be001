/*
 * Adds a MotionBlur effect to sceneCamera while the mouse moves and fades it out once the mouse
 * stays still. A frame with a changed pointer position sets blurAmount to 0.8 and assigns shader.
 * A still frame sets startDestory, and from the next frame blurAmount drops by Time.deltaTime *
 * lagSpeed until it reaches zero and the component is destroyed.
 */
using UnityEngine;
public class motionBlurP : MonoBehaviour //运动模糊
{
	public GameObject motionObject;
	public Camera sceneCamera;
	public Shader shader;
	private MotionBlur newMotionBlurScript;
	
	void Start () 
	{
	}
	
	private bool startDestory;
	public float lagSpeed = 1;

	private Vector3 oldMousePos;
	private Vector3 newMousePos;
	void Update () 
	{
		newMousePos = Input.mousePosition;
		if(startDestory)
		{
			newMotionBlurScript = sceneCamera.GetComponent<MotionBlur>();
			if(null == newMotionBlurScript)
			{
				startDestory = false;
				return;
			}
			float tempBlurValue = newMotionBlurScript.blurAmount;
			tempBlurValue -= Time.deltaTime * lagSpeed;
			
			if(tempBlurValue <= 0)
			{
				tempBlurValue = 0;
			}
			newMotionBlurScript.blurAmount = tempBlurValue;
			
			// The value was clamped to exactly zero above, so this check fires. With lagSpeed 1, a
			// fade from 0.8 takes about 0.8 seconds.
			if (newMotionBlurScript.blurAmount == 0.0f)
			{
				Object.Destroy(sceneCamera.GetComponent<MotionBlur>());
				startDestory = false;
			}
		}
		if(newMousePos != oldMousePos)
		{
			if(null == sceneCamera.GetComponent<MotionBlur>())
			{
				newMotionBlurScript = sceneCamera.gameObject.AddComponent("MotionBlur") as MotionBlur;
			}
			else
			{
				newMotionBlurScript = sceneCamera.GetComponent<MotionBlur>();
			}
			newMotionBlurScript.blurAmount = 0.8f;
			newMotionBlurScript.shader = shader;
			startDestory = false;
		}
		else
		{
			startDestory = true;
		}
		
		oldMousePos = Input.mousePosition;
	}
}
