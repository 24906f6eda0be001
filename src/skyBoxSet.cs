/*
 * Applies the inspector's fog, ambient light and skybox values to RenderSettings once at Start.
 * The skybox is replaced only when one is assigned, while every fog and ambient value always
 * overwrites the scene's.
 */
using UnityEngine;

public class skyBoxSet : MonoBehaviour {
	public bool fog = false;
	public FogMode fogMode;
	public Color fogColor;
	public float fogDensity;
	public float fogStartDistance;
	public float fogEndDistance;
	
	public Color ambientLight;
	
	public Material skyBox;
	// Use this for initialization
	void Start () {
		if(skyBox != null)
			RenderSettings.skybox = skyBox;
		RenderSettings.fog = fog;
		RenderSettings.fogMode = fogMode;
		RenderSettings.fogColor = fogColor;
		RenderSettings.fogDensity = fogDensity;
		RenderSettings.fogStartDistance = fogStartDistance;
		RenderSettings.fogEndDistance = fogEndDistance;
		RenderSettings.ambientLight = ambientLight;
	}
}
