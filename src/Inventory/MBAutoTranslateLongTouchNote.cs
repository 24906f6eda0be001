using UnityEngine;

/// <summary>
/// Brings a long touch note to its spot like a touch note (from the middle of the screen, arriving
/// when the first time has passed) and keeps it there for the hold, as a long note is moved. Its
/// hold effect is the one of the note's MBLongNote.
/// </summary>
public class MBAutoTranslateLongTouchNote : MBAutoTranslateLongNote
{
	public void MoveTo(Vector3 position, float moveTime, float holdTime)
	{
		MoveTo(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, position.z), position, moveTime, holdTime);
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
}
