using UnityEngine;

/// <summary>
/// The line between two notes that are to be hit together: each frame it is drawn from one note to
/// the other (its LineRenderer's two points) and the object sits halfway between them. The note
/// judge that made it puts it back into the pool.
/// </summary>
public class MBNoteConnection : MonoBehaviour
{
	private Transform _first;

	private Transform _second;

	private LineRenderer _line;

	public void SetTransforms(Transform first, Transform second)
	{
		_first = first;
		_second = second;
		_line = GetComponent<LineRenderer>();
		_Follow();
	}

	void LateUpdate()
	{
		if (null == _first || null == _second)
		{
			return;
		}
		_Follow();
	}

	void _Follow()
	{
		Vector3 from = _first.position;
		Vector3 to = _second.position;
		if (null != _line)
		{
			_line.SetPosition(0, from);
			_line.SetPosition(1, to);
		}
		transform.position = (from + to) * 0.5f;
	}
}
