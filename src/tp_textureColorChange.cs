/*
 * Cycles every object tagged objectTag between its own starting color and targetColor in a
 * four-state loop. It holds the start color for aDurationTime, blends to the target over
 * changeTime, holds the target for bDurationTime, blends back, and repeats. reverse begins with
 * the target held. The channel is the main color for Center and _TintColor otherwise. The
 * starting, working and target color lists are indexed like tagObjects.
 */
using System.Collections;
using UnityEngine;
using App;

public class tp_textureColorChange : MonoBehaviour {
	
	
	public string objectTag = "darkenObject";
	public float aDurationTime = 5f;//起始与终结颜色保持的时间
	public float bDurationTime = 5f;
	public float changeTime = 1f;//起始色与终结色转换所用时间
	
	public Color targetColor = Color.black;
	
	public Alignment shaderColor;
	public bool reverse = false;
	
	private GameObject[] tagObjects;
	
	
	private float aStartTime;
	private float aToBStartTime;
	private float bStartTime;
	private float bToaStartTime;
	private Corner changeMode;
	
	private ArrayList changingColors = new ArrayList();
	private ArrayList orighinalColors = new ArrayList();
	private ArrayList targetColors = new ArrayList();
	

	private bool _isReady;
	
	private bool startChange = true;
	
	void Start (){
		
		if(shaderColor == Alignment.Left) Destroy(this);
		try{
			tagObjects = GameObject.FindGameObjectsWithTag(objectTag);
			Color oldcolor = new Color();
			foreach(GameObject g in tagObjects){
				if(shaderColor == Alignment.Center) oldcolor = g.renderer.material.color;
				else oldcolor = g.renderer.material.GetColor("_TintColor");
				changingColors.Add(oldcolor);			
				orighinalColors.Add(oldcolor);			
			}
			
			for(int i = 0; i < changingColors.Count; i ++){
				targetColors.Add(targetColor);
			}
		}catch{
			// An undefined tag makes the lookup throw; returning here leaves _isReady false, so
			// Update never runs the loop.
			startChange = false;
			return;
		}
		
		if(reverse){
			// Applies the starting color set at once, selects the state and stamps its start time.
			changeMode_void(tagObjects, targetColors, Corner.BottomLeft, shaderColor, ref bStartTime, ref changeMode);//从B色开始到A色
		}else{
			changeMode_void(tagObjects, orighinalColors, Corner.TopLeft, shaderColor, ref aStartTime, ref changeMode);//从A色开始到B色
		}
		
		_isReady = true;
	}
	
	void Update () {
		if(!_isReady) return;
		
		if(startChange){
			//设置变换状态
			bool toggle = false;
			switch(changeMode){
				case Corner.TopLeft :
					if(Time.time - aStartTime >= aDurationTime){
						changeMode = Corner.TopRight;
						aToBStartTime = Time.time;
						toggle = false;
					}
					break;
				case Corner.TopRight :
						// changeTheColors updates the working colors in place and raises toggle
						// once the blend time is used up.
						changingColors = changeTheColors(orighinalColors, targetColors, changingColors, aToBStartTime, changeTime ,ref toggle);
						startChangingColors();
					if(toggle){
						// Snaps to the exact end colors, since the last blended frame may stop
						// short of them.
						changeMode_void(tagObjects, targetColors, Corner.BottomLeft, shaderColor, ref bStartTime, ref changeMode);
					}
					break;
				case Corner.BottomLeft :
					
					if(Time.time - bStartTime >= bDurationTime){
						changeMode = Corner.BottomRight;
						bToaStartTime = Time.time;
					}
					break;
				case Corner.BottomRight :
					changingColors = changeTheColors(targetColors, orighinalColors, changingColors, bToaStartTime, changeTime ,ref toggle);
					startChangingColors();
					if(toggle){
						changeMode_void(tagObjects, orighinalColors, Corner.TopLeft, shaderColor, ref aStartTime, ref changeMode);
					}
					break;
			}
		} 
	}
	
	private void startChangingColors(){
		for(int i = 0 ; i < tagObjects.Length;i ++){
			if(shaderColor == Alignment.Center)
				tagObjects[i].renderer.material.color = (Color)changingColors[i];
			else
				tagObjects[i].renderer.material.SetColor("_TintColor", (Color)changingColors[i]);
		}
	}
	
	private void changeMode_void(GameObject[] objectArray, ArrayList colorArray, Corner changeMode, Alignment shaderColor, ref float time, ref Corner outChangeMode){
		for(int i = 0 ; i < objectArray.Length;i ++){
			if(shaderColor == Alignment.Center){
				objectArray[i].renderer.material.color = (Color)colorArray[i];
			}else{
				objectArray[i].renderer.material.SetColor("_TintColor", (Color)colorArray[i]);
			}
		}
		
		outChangeMode = changeMode;
		time = Time.time;
	}
	
	private ArrayList changeTheColors(ArrayList startColors, ArrayList endColors, ArrayList mainColors, float startTime, float time, ref bool foo){
		// Fraction of the blend done, e.g. changeTime 1 with 0.25 s elapsed gives 0.25, a quarter
		// of the way.
		float timeDif = (Time.time - startTime) / time;
		// At 1 or more the colors are left as they are and the caller switches state.
		if(timeDif >= 1f){
			foo = true;
		}else{
			for(int i = 0; i < mainColors.Count; i ++){
				mainColors[i] = Color.Lerp((Color)startColors[i], (Color)endColors[i], timeDif);
			}
			foo = false;
		}
		
		return mainColors;
	}
}
