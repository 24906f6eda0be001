using System.IO;
using Metadata;
using UnityEngine;

/// <summary>
/// One note of the chart as the chart file stores it: its lane (the button that hits it, laid out
/// like a numeric keypad), its length in ticks and the offset of its marker from the anchor. The
/// player guide builds its conditions on the same class: a guide condition is made from the guide's
/// template and says whether that guide is to be shown.
/// </summary>
public class NoteData
{
	/// <summary>
	/// The note's lane, valued as the button index it is hit with: 1 bottom-left, 2 bottom,
	/// 3 bottom-right, 4 left, 6 right, 7 top-left, 8 top, 9 top-right.
	/// </summary>
	public enum NoteLane
	{
		a,
		b,
		c,
		d,
		e,
		f = 6,
		g,
		h,
		i
	}

	private NoteLane lane;

	private int length;

	private Vector3 offset;

	protected int guideID;

	public NoteData()
	{
	}

	public NoteData(PlayerGuideTemplate data)
	{
		this.guideID = data.id;
	}

	/// <summary>
	/// The condition of a guide of its own: any guide the templates define (an id above 0) is
	/// needed. Conditions tied to other state narrow it.
	/// </summary>
	public virtual bool IsGuideNeeded()
	{
		return this.guideID > 0;
	}

	/// <summary>
	/// Reads the note: lane, length, then the offset's x, y and z.
	/// </summary>
	public void Read(BinaryReader reader)
	{
		this.lane = (NoteLane)reader.ReadInt32();
		this.length = reader.ReadInt32();
		float x = reader.ReadSingle();
		float y = reader.ReadSingle();
		float z = reader.ReadSingle();
		this.offset = new Vector3(x, y, z);
	}

	/// <summary>
	/// The marker's offset from the anchor.
	/// </summary>
	public Vector3 GetOffset()
	{
		return this.offset;
	}

	public NoteLane GetLane()
	{
		return this.lane;
	}

	/// <summary>
	/// Length in ticks.
	/// </summary>
	public int GetLength()
	{
		return this.length;
	}
}
