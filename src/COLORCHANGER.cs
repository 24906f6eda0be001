using UnityEngine;

/// <summary>
/// Colour cycling settings of tp_TextureAnimator.
/// </summary>
[System.Serializable]
public class COLORCHANGER
{
	public bool useColorChanger = false;
	public bool smooth = true;
	public float colorSpeed = 1f;
	public Color[] colors = new Color[0];
}
