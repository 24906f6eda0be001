using UnityEngine;

/// <summary>
/// Moves its object in a straight line at a steady speed: from the start point, it reaches the end
/// point when the given time has passed, and goes on the same way after it.
/// </summary>
public class MBAutoTranslate : MonoBehaviour
{
	private Vector3 _from;

	private Vector3 _to;

	private float _duration;

	private float _elapsed;

	private bool _moving;

	public void MoveTo(Vector3 from, Vector3 to, float duration)
	{
		_from = from;
		_to = to;
		_duration = duration;
		_elapsed = 0f;
		_moving = true;
		transform.position = _duration > 0f ? _from : _to;
	}

	void Update()
	{
		if (!_moving || _duration <= 0f)
		{
			return;
		}
		_elapsed += Time.deltaTime;
		transform.position = _from + (_to - _from) * (_elapsed / _duration);
	}
}
