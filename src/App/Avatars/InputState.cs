using UnityEngine;

namespace App.Avatars
{
	/// <summary>
	/// The movement keys held this frame: W/S/A/D or the arrows.
	/// </summary>
	public static class InputState
	{
		/// <summary>Forward.</summary>
		public static bool IsForwardHeld()
		{
			return Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow);
		}

		/// <summary>Back.</summary>
		public static bool IsBackHeld()
		{
			return Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow);
		}

		/// <summary>Left.</summary>
		public static bool IsLeftHeld()
		{
			return Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow);
		}

		/// <summary>Right.</summary>
		public static bool IsRightHeld()
		{
			return Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow);
		}

		/// <summary>True while a forward or back key is held.</summary>
		public static bool IsForwardOrBackHeld()
		{
			return InputState.IsForwardHeld() || InputState.IsBackHeld();
		}

		/// <summary>True while a left or right key is held.</summary>
		public static bool IsLeftOrRightHeld()
		{
			return InputState.IsLeftHeld() || InputState.IsRightHeld();
		}
	}
}
