using UnityEngine;

/// <summary>
/// Brings a long touch note to its spot like a touch note (from the middle of the screen, arriving
/// when the first time has passed) and keeps it there for the hold. Its hold effect is the one of
/// the note's MBLongNote.
/// </summary>
public class MBAutoTranslateLongTouchNote : MonoBehaviour
{
	private Vector3 _from;

	private Vector3 _to;

	private float _moveTime;

	private float _holdTime;

	private float _elapsed;

	private bool _moving;

	public void MoveTo(Vector3 position, float moveTime, float holdTime)
	{
		_from = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, position.z);
		_to = position;
		_moveTime = moveTime;
		_holdTime = holdTime;
		_elapsed = 0f;
		_moving = true;
		transform.position = _moveTime > 0f ? _from : _to;
	}

	/// <summary>
	/// Shows or hides the hold effect while the note is pressed.
	/// </summary>
	public void ActiveGFX(bool active)
	{
		MBLongNote longNote = GetComponent<MBLongNote>();
		if (longNote != null)
		{
			longNote.ActiveGFX(active);
		}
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
