/*
 * Finds every object tagged objectTag and cycles their material color between its original value
 * and targetColor. After firstInterval, a four-phase loop runs on changeMode: hold the originals
 * for aDurationTime, blend to the target over changeTime, hold the target for bDurationTime, blend
 * back, and repeat. shaderColor Center uses material.color, Left removes the component, and any
 * other value uses _TintColor. Colors live in ArrayLists indexed like tagObjects. Disabling
 * restores the originals when disableChangeBack is set, and enabling then reruns Start.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("ArtCode/Change Color Whith Tag")]
public class tp_TagTexColorChange : MonoBehaviour
{
	public float destoryTime = -1.0f;
	
	public float firstInterval = 0.0f;
	float startTime;
	
	public string objectTag = "darkenObject";
	
	GameObject[] tagObjects;
	
	public Color targetColor = Color.black;
	bool startChange;
	
	ArrayList changingColors = new ArrayList ();
	ArrayList orighinalColors = new ArrayList ();
	ArrayList targetColors = new ArrayList ();
	
	public App.Alignment shaderColor;
	
	float aStartTime;
	float aToBStartTime;
	float bStartTime;
	float bToaStartTime;
	public float aDurationTime = 5.0f;
	public float bDurationTime = 5.0f;
	public float changeTime = 1.0f;
	
	App.Corner changeMode;
	public bool reverse;
	
	public bool disableChangeBack = true;
	
	void Start ()
	{
		// A positive destoryTime removes this component after that many seconds; the default of -1
		// keeps it.
		if (destoryTime > 0) {
			Destroy (this, destoryTime);
		}
			
		startTime = Time.time;
		
		if (shaderColor == App.Alignment.Left) {
			Destroy (this);
		}
			
		try 
		{
			// Cleared first because OnEnable can run Start again, and each list must hold exactly
			// one entry per tagged object.
			changingColors.Clear ();
			orighinalColors.Clear ();
			targetColors.Clear ();
			tagObjects = GameObject.FindGameObjectsWithTag (objectTag);
			
			foreach (GameObject obj in tagObjects) {
				Color orighinalColor;

				if (shaderColor == App.Alignment.Center){
					orighinalColor = obj.renderer.material.color;
				}else{
					orighinalColor = obj.renderer.material.GetColor("_TintColor");
				}


				changingColors.Add (orighinalColor);
				orighinalColors.Add (orighinalColor);
			}
			
			for (int i = 0; i < changingColors.Count; i++) {
				targetColors.Add (targetColor);
			}

			
		} catch {
			print ("darkenTag is not defined!");		
			// An empty object list makes the rest of the cycle touch nothing.
			tagObjects = new GameObject[0];
			startChange = false;
		}

		// reverse starts in the hold-target phase with the target colors painted at once;
		// otherwise the originals are painted and held.
		if(reverse){
			changeMode_void(tagObjects, targetColors, App.Corner.BottomLeft, shaderColor, ref bStartTime, ref changeMode);
		}else{
			changeMode_void(tagObjects, orighinalColors, App.Corner.TopLeft, shaderColor, ref aStartTime, ref changeMode);
		}

		// Cleared so firstInterval is waited out again, measured from startTime above.
		startChange = false;
	}
	
	void Update ()
	{
		if (Time.time - startTime > firstInterval) {
			startChange = true;
		}
		
		if (startChange) {
			bool arrivalFoo = false;
			
			switch (changeMode) {
			
			case App.Corner.TopLeft:
				if (Time.time - aStartTime >= aDurationTime) {
					changeMode = App.Corner.TopRight;
					aToBStartTime = Time.time;
					arrivalFoo = false;
				}				
				break;		
			
			
			case App.Corner.TopRight:
				// Blends originals toward targets. On arrival, the final colors are painted
				// exactly and the hold-target phase begins.
				changingColors = changeTheColors (orighinalColors, targetColors, changingColors, aToBStartTime, changeTime, ref arrivalFoo);
				startChangingColors ();
				
				if (arrivalFoo) {
					changeMode_void (tagObjects, targetColors, App.Corner.BottomLeft, shaderColor, ref bStartTime, ref changeMode);
				}
				break;
				
			case App.Corner.BottomLeft:
				if (Time.time - bStartTime >= bDurationTime) {
					changeMode = App.Corner.BottomRight; 
					bToaStartTime = Time.time;
				}				
				break;
			
			case App.Corner.BottomRight:
				// The same blend in reverse, ending in the hold-original phase.
				changingColors = changeTheColors(targetColors, orighinalColors, changingColors, bToaStartTime, changeTime, ref arrivalFoo);
                startChangingColors ();
				
				if (arrivalFoo) {
					changeMode_void(tagObjects, orighinalColors, App.Corner.TopLeft, shaderColor, ref aStartTime, ref changeMode);
				}
				break;
				
			default:
				break;
			}
		}
	}
	
	void OnDisable ()
	{
		if (disableChangeBack == false) {
			return;
		}
			
		for (int i = 0; i < tagObjects.Length; i++) {
			if (shaderColor == App.Alignment.Center) {
				if (tagObjects[i] != null) {
					tagObjects[i].renderer.material.color = (Color)orighinalColors[i];
				}
			} else {
				if (tagObjects[i] != null) {
					tagObjects[i].renderer.material.SetColor ("_TintColor", (Color)orighinalColors[i]);
				}
			}
		}
	}
	
	void OnEnable ()
	{
		if (disableChangeBack) {
			Start ();
		}
	}
	
	void startChangingColors ()
	{
		for (int i = 0; i < tagObjects.Length; i++) {
			if (shaderColor == App.Alignment.Center) {
				if (tagObjects[i] != null) {
					tagObjects[i].renderer.material.color = (Color)changingColors[i];
				}
			} else {
				if (tagObjects[i] != null) {
					tagObjects[i].renderer.material.SetColor ("_TintColor", (Color)changingColors[i]);
				}
			}
		}
	}
	
	/// <summary>
	/// Paints each object with colorArray, then switches to the phase given in changeMode and
	/// stamps that phase's start time through the ref parameters. The changeMode and shaderColor
	/// parameters hide the fields of the same name, so the field changes only through
	/// outChangeMode.
	/// </summary>
	void changeMode_void (GameObject[] objectArray, ArrayList colorArray, App.Corner changeMode, App.Alignment shaderColor, ref float time, ref App.Corner outChangeMode)
	{
		for (int i = 0; i < objectArray.Length; i++) {
			if (shaderColor == App.Alignment.Center) {
				if (objectArray[i] != null) {
					objectArray[i].renderer.material.color = (Color)colorArray[i];
				}
			} else {
				if (objectArray[i] != null) {
					objectArray[i].renderer.material.SetColor ("_TintColor", (Color)colorArray[i]);
				}
			}
		}
		
		outChangeMode = changeMode;
		time = Time.time;
	}
	
	/// <summary>
	/// Computes the fraction of the blend time elapsed. With time 1 and 0.25 s gone, each color is
	/// a quarter of the way to its end color. At 1 or more it only sets the flag and leaves the
	/// final colors to the caller. mainColors is edited in place and returned.
	/// </summary>
	ArrayList changeTheColors (ArrayList startColors, ArrayList endColors, ArrayList mainColors, float startTime, float time, ref bool foo)
	{
		float percent = (Time.time - startTime) / time;
		
		if (percent >= 1.0f) {
			foo = true;
		} else {
			for (int i = 0; i < mainColors.Count; i++) {
				mainColors[i] = Color.Lerp ((Color)startColors[i], (Color)endColors[i], percent);
			}
			foo = false;
		}
		return mainColors;
	}
}
