using UnityEngine;

/// <summary>
/// Base of the effects that follow their object's scale: each change of the local scale is passed to
/// OnLocalScaleChange.
/// </summary>
public class MBAutoScale : MonoBehaviour
{
	private float _localScale = float.NaN;

	void Update()
	{
		float scale = transform.localScale.x;
		if (scale != _localScale)
		{
			_localScale = scale;
			OnLocalScaleChange(scale);
		}
	}

	public virtual void OnLocalScaleChange(float localScale)
	{
	}
}
