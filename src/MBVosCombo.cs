/*
 * Draws the combo counter from child templates. Start takes the direct children looked up by the
 * DigitSlot and ComboSlot names and registers the instance as Current. A redraw happens only when
 * the value changes: it destroys the previous clones, clamps the value to 9999, clones the Combo
 * label and one digit per decimal place, then places them by a layout that differs for one to four
 * digits. Zero or a negative value leaves nothing drawn.
 */
using UnityEngine;
using System.Collections.Generic;

class MBVosCombo : MonoBehaviour
{
	const float POS_OFFSET = 0.01f;
	
	private GameObject[] _nums;
	private GameObject[] _combos;

	/// <summary>
	/// Clones from the previous redraw; the next redraw destroys them before making new ones.
	/// </summary>
	private GameObject _lastCombo;
	private List<GameObject> _lastNums = new List<GameObject>();
	
	private Transform _bunchTrans;
	private Transform _comboTrans;
	private Transform _comboPosTrans;
	private Transform _numTrans;
	
	private int _comboNum = 0;
	
	#region Enum
	enum DigitSlot
	{
		Digit0 = 0,
		Digit1,
		Digit2,
		Digit3,
		Digit4,
		Digit5,
		Digit6,
		Digit7,
		Digit8,
		Digit9
	}
	
	enum ComboSlot
	{
		Combo = 0,
		Alternate
	}	
	
	#endregion
	
	#region Init
	void Start()
	{
		Current = this;
		_nums = gameObject.GetDirectChildren(System.Enum.GetNames(typeof(DigitSlot)));
		_combos = gameObject.GetDirectChildren(System.Enum.GetNames(typeof(ComboSlot)));

		// _comboTrans and _comboPosTrans both come from the Combo template and _numTrans from
		// Digit0; their scale and position drive every layout below.
		_comboTrans = _GetControlCombo(ComboSlot.Combo).transform;
		_comboPosTrans = _GetControlCombo(ComboSlot.Combo).transform;
		_numTrans = _GetControlNum(DigitSlot.Digit0).transform;
	}
	#endregion
	
	#region Play
	public static void UpdateComboNum(int comboNum)
	{
		// Does nothing until a Start has set Current; the last instance started receives every
		// update.
		if(null == Current)
			return;
		Current._UpdateComboNum(comboNum);
	}
	
	private void _UpdateComboNum(int comboNum)
	{
		// The same value again skips the redraw, so the clones stay; a change to 0 clears them.
		if(comboNum != _comboNum)
		{
			_comboNum = comboNum;
			_Play(_comboNum);
		}
	}	
	
	private void _Play(int comboNum)
	{
		// comboNum is max > 9999
		if(comboNum > 9999) comboNum = 9999;	
		
		if(null != _lastCombo)	
		{
			Destroy(_lastCombo.gameObject);
			_lastCombo = null;
		}
	
		// The label is cloned for any positive value, and every branch below moves it.
		if(comboNum > 0)
		{
			_lastCombo = _GetControlCombo(ComboSlot.Combo).Clone();
		}
			
		foreach(GameObject num in _lastNums)
			Destroy(num.gameObject);
		_lastNums.Clear();
		
		// combo 1~9
		if(comboNum > 0 && comboNum <= 9)
		{
			// A single digit uses the three-digit layout's second slot: with label x 0, label
			// scale 60 and digit scale 30, it lands at 40 + 60.02 - 20 = 80.02 and the label at
			// 30. Its y and z come from the clone, not Digit0.
			int num0 = comboNum;
			GameObject num = _GetControlNum((DigitSlot)num0).Clone();
			_lastNums.Add(num);
			
			Vector3 localVec;
			
			localVec.x = _comboPosTrans.transform.localPosition.x + _comboTrans.localScale.x * 2f / 3f + (_numTrans.localScale.x + POS_OFFSET) * 2 - _numTrans.localScale.x * 2f / 3f;
			localVec.y = num.transform.localPosition.y;
			localVec.z = num.transform.localPosition.z;			
			num.transform.localPosition = localVec;		
			
			localVec.x = _comboPosTrans.localPosition.x + _numTrans.localScale.x;
			localVec.y = _numTrans.localPosition.y;
			localVec.z = _numTrans.localPosition.z;			
			_lastCombo.transform.localPosition = localVec;
		}
		// combo 10~99
		else if(comboNum >= 10 && comboNum <= 99)
		{
			
			// comboNum / 10 is already integer division, so 57 gives 5 and 7; the tens digit takes
			// slot 1, the ones slot 2 and the label sits half a digit right.
			int num0 = Mathf.FloorToInt(comboNum / 10);
			int num1 = comboNum % 10;
			
			GameObject num = _GetControlNum((DigitSlot)num0).Clone();
			GameObject num2 = _GetControlNum((DigitSlot)num1).Clone();
			
			_lastNums.Add(num);
			_lastNums.Add(num2);
			
			Vector3 localVec;
			localVec.x = _comboPosTrans.localPosition.x + _comboTrans.localScale.x * 2f / 3f + (_numTrans.localScale.x + POS_OFFSET) * 1;
			localVec.y = _numTrans.localPosition.y;
			localVec.z = _numTrans.localPosition.z;		
			num.transform.localPosition = localVec;
			
			localVec.x = _comboPosTrans.localPosition.x + _comboTrans.localScale.x * 2f / 3f + (_numTrans.localScale.x + POS_OFFSET) * 2;
			num2.transform.localPosition = localVec;
			
			localVec.x = _comboPosTrans.localPosition.x + _numTrans.localScale.x / 2f ;
			localVec.y = _numTrans.localPosition.y;
			localVec.z = _numTrans.localPosition.z;			
			_lastCombo.transform.localPosition = localVec;			
		}
		// combo 100~999
		else if(comboNum >= 100 && comboNum <= 999)
		{
			// For 305: 3, then (305 - 300) / 10 = 0, then 5, drawn in slots 1 to 3, each shifted
			// left by two thirds of a digit width.
			int num0 = Mathf.FloorToInt(comboNum / 100);
			int num1 = Mathf.FloorToInt((comboNum - num0 * 100) / 10);
			int num2 = comboNum % 10;
			
			GameObject num = _GetControlNum((DigitSlot)num0).Clone();
			GameObject num2_2 = _GetControlNum((DigitSlot)num1).Clone();
			GameObject num3 = _GetControlNum((DigitSlot)num2).Clone();
			
			_lastNums.Add(num);
			_lastNums.Add(num2_2);
			_lastNums.Add(num3);			

			Vector3 localVec;
			localVec.x = _comboPosTrans.localPosition.x + _comboTrans.localScale.x * 2f / 3f + (_numTrans.localScale.x + POS_OFFSET) * 1 - _numTrans.localScale.x * 2f / 3f;
			localVec.y = _numTrans.localPosition.y;
			localVec.z = _numTrans.localPosition.z;			
			num.transform.localPosition = localVec;
			
			localVec.x = _comboPosTrans.localPosition.x + _comboTrans.localScale.x * 2f / 3f + (_numTrans.localScale.x + POS_OFFSET) * 2 - _numTrans.localScale.x * 2f / 3f;
			num2_2.transform.localPosition = localVec;	
			
			localVec.x = _comboPosTrans.localPosition.x + _comboTrans.localScale.x * 2f / 3f + (_numTrans.localScale.x + POS_OFFSET) * 3 - _numTrans.localScale.x * 2f / 3f;
			num3.transform.localPosition = localVec;					
			
			localVec.x = _comboPosTrans.localPosition.x + _numTrans.localScale.x / 3f;
			localVec.y = _numTrans.localPosition.y;
			localVec.z = _numTrans.localPosition.z;			
			_lastCombo.transform.localPosition = localVec;
			
		}
		// combo 1000~9999
		else if(comboNum >= 1000 && comboNum <= 9999)
		{
			// For 4096: 4, then 96 / 100 = 0, then 96 / 10 = 9, then 6; the first digit sits only
			// POS_OFFSET past the label's width share, the rest one pitch apart, and the label at
			// its template x.
			int num0 = Mathf.FloorToInt(comboNum / 1000);
			int num1 = Mathf.FloorToInt((comboNum - num0 * 1000) / 100);
			int num2 = Mathf.FloorToInt((comboNum - num0 * 1000 - num1 * 100) / 10);
			int num3 = comboNum % 10;
			
			GameObject num = _GetControlNum((DigitSlot)num0).Clone();
			GameObject num2_2 = _GetControlNum((DigitSlot)num1).Clone();
			GameObject num3_2 = _GetControlNum((DigitSlot)num2).Clone();
			GameObject num4 = _GetControlNum((DigitSlot)num3).Clone();
			
			_lastNums.Add(num);
			_lastNums.Add(num2_2);
			_lastNums.Add(num3_2);
			_lastNums.Add(num4);
			
			Vector3 localVec;
			localVec.x = _comboPosTrans.localPosition.x + _comboTrans.localScale.x * 2f / 3f + POS_OFFSET;
			localVec.y = _numTrans.localPosition.y;
			localVec.z = _numTrans.localPosition.z;				
			num.transform.localPosition = localVec;
			
			localVec.x = _comboPosTrans.localPosition.x + _comboTrans.localScale.x * 2f / 3f + (_numTrans.localScale.x + POS_OFFSET) * 1;
			num2_2.transform.localPosition = localVec;				
			
			localVec.x = _comboPosTrans.localPosition.x + _comboTrans.localScale.x * 2f / 3f + (_numTrans.localScale.x + POS_OFFSET) * 2;
			num3_2.transform.localPosition = localVec;			

			localVec.x = _comboPosTrans.localPosition.x + _comboTrans.localScale.x * 2f / 3f + (_numTrans.localScale.x + POS_OFFSET) * 3;	
			num4.transform.localPosition = localVec;			
			
			localVec.x = _comboPosTrans.localPosition.x;
			localVec.y = _numTrans.localPosition.y;
			localVec.z = _numTrans.localPosition.z;					
			_lastCombo.transform.localPosition = localVec;
		}
	}
	#endregion
	
	#region Control
	/// <summary>
	/// Both arrays are indexed by enum value, so child order must match the DigitSlot and ComboSlot
	/// order.
	/// </summary>
	private GameObject _GetControlNum(DigitSlot type)
	{
		return _nums[(int)type];
	}
	
	private GameObject _GetControlCombo(ComboSlot type)
	{
		return _combos[(int)type];
	}
	
	public static MBVosCombo Current { get; private set; }
	#endregion
}
