using UnityEngine;

/// <summary>
/// Moves a long note from the start point to the end point, where its head arrives when the first
/// time has passed; it is then held there for the second time (the hold) and stops.
/// </summary>
public class MBAutoTranslateLongNote : MonoBehaviour
{
	private Vector3 _from;

	private Vector3 _to;

	private float _moveTime;

	private float _holdTime;

	private float _elapsed;

	private bool _moving;

	public void MoveTo(Vector3 from, Vector3 to, float moveTime, float holdTime)
	{
		_from = from;
		_to = to;
		_moveTime = moveTime;
		_holdTime = holdTime;
		_elapsed = 0f;
		_moving = true;
		transform.position = _moveTime > 0f ? _from : _to;
	}

	void Update()
	{
		if (!_moving)
		{
			return;
		}
		_elapsed += Time.deltaTime;
		if (_elapsed < _moveTime)
		{
			transform.position = Vector3.Lerp(_from, _to, _elapsed / _moveTime);
			return;
		}
		transform.position = _to;
		if (_elapsed >= _moveTime + _holdTime)
		{
			_moving = false;
		}
	}
}
