/*
 * Animates this object's Light. The color cycles through tp_Colors, and the intensity ping-pongs
 * between tp_minIntensity and tp_Intensity.
 */
using UnityEngine;

[AddComponentMenu("ArtCode/Light Animater")]
public class tp_LightAnimater : MonoBehaviour 
{
	int foo = 1;
	float t;
	float t1;
	public bool tp_ColorAnimation = true;
	public bool tp_Smooth = true;
	public Color[] tp_Colors = new Color[] {Color.red, Color.green, Color.blue};
	public float tp_ColorSpeed = 1.0f;

	public bool tp_IntensityAnimation = true;
	public float tp_Intensity = 8.0f;
	public float tp_IntensitySpeed = 1.0f;
	public float tp_minIntensity = 0.0f;
	float tp_Intensityfoo;
	void Start () {
		// Blending needs a pair of colors, so fewer than two turns color animation off.
		if (tp_Colors.Length < 2) {
			tp_ColorAnimation = false;
		}
	}
	
	void Update () {

		if (tp_ColorAnimation) {
			if (tp_Smooth) {
				// t runs from 0 to 1 once per 1/tp_ColorSpeed seconds; at speed 2 that is every
				// 0.5 s.
				t = Mathf.Repeat (Time.time, (1.0f / tp_ColorSpeed)) / (1.0f / tp_ColorSpeed);
			} else {
				t = Mathf.Repeat (Time.time, (1.0f / tp_ColorSpeed)) / tp_ColorSpeed;
			}

			// A drop in t means the period wrapped, so move on to the next color pair.
			if (t < t1) {
				foo = (foo + 1) % tp_Colors.Length;
			}
				
			int i = foo;
			int n = (i + 1) % tp_Colors.Length;
			light.color = Color.Lerp (tp_Colors[i], tp_Colors[n], t);

			t1 = t;
		}

		if (tp_IntensityAnimation) {
			light.intensity = Mathf.PingPong (Time.time * tp_IntensitySpeed, tp_Intensity - tp_minIntensity) + tp_minIntensity;
		}

	}
}
