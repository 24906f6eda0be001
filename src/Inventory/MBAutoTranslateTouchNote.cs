using UnityEngine;

/// <summary>
/// Brings a touch note to its spot: it sets off from the middle of the screen and arrives at the
/// spot when the given time has passed, then stays there.
/// </summary>
public class MBAutoTranslateTouchNote : MonoBehaviour
{
	private Vector3 _from;

	private Vector3 _to;

	private float _duration;

	private float _elapsed;

	private bool _moving;

	public void MoveTo(Vector3 position, float duration)
	{
		_from = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, position.z);
		_to = position;
		_duration = duration;
		_elapsed = 0f;
		_moving = _duration > 0f;
		transform.position = _moving ? _from : _to;
	}

	void Update()
	{
		if (!_moving)
		{
			return;
		}
		_elapsed += Time.deltaTime;
		if (_elapsed >= _duration)
		{
			_moving = false;
			transform.position = _to;
			return;
		}
		transform.position = Vector3.Lerp(_from, _to, _elapsed / _duration);
	}
}
