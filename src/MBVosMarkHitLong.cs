/*
 * Shows a long note as head, body and tail children. _SetMark stores the note, sizes the body and
 * subscribes to MBVosPanel speed changes, which OnDestroy undoes; each frame the y follows the
 * note's visible position. _Disable swaps head and tail for DisabledPrefab and greys the body.
 */
using UnityEngine;

class MBVosMarkHitLong : MonoBehaviour
{
	public GameObject DisabledPrefab;
	
	public Inventory.JudgeNote Mark { get; private set; }
	
	private enum ChildName
	{
		Head,
		Body,
		Tail
	}
	private GameObject[] _children;

	void Update()
	{
		float visiblePositionY;
		// The ChartMark cast reaches the base GetPosition, not JudgeNote's one that triggers
		// ProcessPerfect; Mark must be set before Update runs.
		if(MBVosPanel.TryGetVisiblePosition(((Inventory.ChartMark)Mark).GetPosition(), out visiblePositionY))
		{
			transform.SetLocalPositionY(visiblePositionY);
		}
	}

	void _SetMark(Inventory.JudgeNote mark)
	{
		Mark = mark;
		_children =  gameObject.GetDirectChildren(System.Enum.GetNames(typeof(ChildName)));
		_OnSpeedChanged();
		
		MBVosPanel.OnSpeedChanged += _OnSpeedChanged;
		Update();
	}
	
	void _Stop()
	{
		Destroy(gameObject);
	}

	void _Disable()
	{
		if(null == DisabledPrefab)
		{
			return;
		}
		
		GameObject head = _GetChild(ChildName.Head);
		GameObject body = _GetChild(ChildName.Body);
		GameObject tail = _GetChild(ChildName.Tail);
		
		head.ReplacedByPrefab(DisabledPrefab);
		tail.ReplacedByPrefab(DisabledPrefab);
		
		UISprite uiSpriteBody = body.GetComponent<UISprite>();
		if(null != uiSpriteBody)
		{
			uiSpriteBody.color = Color.gray;
		}
	}
	
	private GameObject _GetChild(ChildName type)
	{
		return _children[(int)type];
	}
	
	void _OnSpeedChanged()
	{
		GameObject head = _GetChild(ChildName.Head);
		GameObject body = _GetChild(ChildName.Body);
		GameObject tail = _GetChild(ChildName.Tail);

		float posOriginalY = head.transform.localPosition.y;
		
		const float heightBase = 14f;
		// Length 100 at SpeedRatio 0.5 gives 50 - 14 = 36, so the body scale is 36 and the tail
		// sits 36 above the head.
		float height = ((Inventory.ChartMark)Mark).GetLength() * MBVosPanel.SpeedRatio - heightBase;
			
		body.transform.SetLocalScaleY(height);
		
		float posY = posOriginalY;
		body.transform.SetLocalPositionY(posY);
		
		tail.transform.SetLocalPositionY(posY + height);
	}
	
	void OnDestroy()
	{
		MBVosPanel.OnSpeedChanged -= _OnSpeedChanged;
	}
}
