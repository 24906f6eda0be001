/*
 * Serializable data holder of five public fields, each with a default value.
 */
using Serializable = System.SerializableAttribute;

[Serializable]
public class MAINANIMATION
{
	public bool useMaxNum = false;
	public float firstinterval = 5;
	public float interval = 2f;
	public float duration = 1f;
	public int maxNum = 60;
}
