using UnityEngine;

/// <summary>
/// Puts a dialog in one of the screen's layers; UIComponentLoader lists the dialogs shown in a layer.
/// </summary>
public class MBDialog : MonoBehaviour
{
	/// <summary>
	/// The layers a dialog can be shown in.
	/// </summary>
	public enum ScreenLayer
	{
		b,
		c
	}

	public ScreenLayer layer;
}
