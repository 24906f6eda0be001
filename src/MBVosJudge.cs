/*
 * Shows one judgement graphic at a time: Start registers Current and collects children named by
 * JudgeType, and Play destroys the last clone before cloning the template for the type.
 */
using UnityEngine;

class MBVosJudge : MonoBehaviour
{
	private GameObject[] _judges;
	
	private GameObject _lastJudge;

	void Start()
	{
		Current = this;
		_judges = gameObject.GetDirectChildren(System.Enum.GetNames(typeof(JudgeType)));
	}

	public static void Play(JudgeType type)
	{
		if(null == Current)
			return;
		Current._Play(type);
	}

	private void _Play(JudgeType type)
	{
		if(null != _lastJudge)
		{
			Destroy(_lastJudge);
			_lastJudge = null;
		}

		GameObject destObj = _judges[(int)type];
		if(null != destObj)
		{
			_lastJudge = destObj.Clone();
		}
	}

	public static MBVosJudge Current { get; private set; }
}
