/*
 * Finds every object carrying objectTag at Start, records each one's current color, and paints
 * them targetColor while this component is enabled. When the component is disabled it puts the
 * recorded colors back. shaderColor picks the channel: Center uses the material's main color,
 * Right uses its _TintColor property, and any other value writes nothing.
 */
using UnityEngine;
using System.Collections;
using App;

[AddComponentMenu("SelneNo/Tag Color Toggle")]
public class tp_TagTexColorToggle : MonoBehaviour {
	
	public string objectTag = "darkenObject";
	public Color targetColor = Color.black;
	
	private GameObject[] tagObjects;
	private ArrayList oldColors = new ArrayList();
	private ArrayList targetColors = new ArrayList();
	
	public Alignment shaderColor;
	//初始化
	void Start () {
		// FindGameObjectsWithTag throws when the tag is not defined in the project; the catch logs
		// it and leaves the lists empty, so enabling and disabling then do nothing.
		try{
			tagObjects = GameObject.FindGameObjectsWithTag(objectTag);
			foreach(GameObject g in tagObjects){
				oldColors.Add( getColorWithType(g, shaderColor));
			}
			
			for(int i = 0; i < oldColors.Count; i ++){
				targetColors.Add(targetColor);
			}
		}catch{
			print("Tag:" + objectTag + " is not defined!");
		}
		
		// Unity calls OnEnable before Start, while the lists are still empty, so this call is what
		// first applies targetColor.
		OnEnable();
	}


	private void OnDisable(){
		
		for(int i = 0; i < oldColors.Count; i ++){
			// Skips objects destroyed since Start; tagObjects and both color lists share indices.
			if(tagObjects[i] != null && oldColors[i] != null){
				setColorWithType(tagObjects[i], (Color)oldColors[i], shaderColor);
			}
		}
	}
	
	private void OnEnable(){
		for(int i = 0; i < oldColors.Count; i ++){
			if(tagObjects[i] != null && targetColors[i] != null){
				setColorWithType(tagObjects[i], (Color)targetColors[i], shaderColor);
			}
		}
	}
	
	private Color getColorWithType(GameObject obj, Alignment type){
		Color myCc;
		if(type == Alignment.Center){
			myCc = obj.renderer.material.color;
		}else if(type == Alignment.Right){
			myCc = obj.renderer.material.GetColor("_TintColor");
		}else{
			myCc = Color.black;
		}
		return myCc;
	}
	
	private void setColorWithType(GameObject obj, Color color, Alignment type){
		if(type == Alignment.Center){
			obj.renderer.material.color = color;
		}else if(type == Alignment.Right){
			obj.renderer.material.SetColor("_TintColor", color);
		}
	}
}
