/// <summary>
/// Alpha pulsing settings of tp_TextureAnimator; the bounds are given from 0 to 255.
/// </summary>
[System.Serializable]
public class ALPHACHANGER
{
	public bool useAlphaChanger = false;
	public float alphaSpeed = 1f;
	public float alphaMin = 0f;
	public float alphaMax = 255f;
}
