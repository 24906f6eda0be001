using UnityEngine;

namespace App.Avatars
{
	/// <summary>
	/// The movement keys held this frame: W/S/A/D or the arrows.
	/// </summary>
	public static class InputState
	{
		/// <summary>Forward.</summary>
		public static bool a()
		{
			return Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow);
		}

		/// <summary>Back.</summary>
		public static bool b()
		{
			return Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow);
		}

		/// <summary>Left.</summary>
		public static bool c()
		{
			return Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow);
		}

		/// <summary>Right.</summary>
		public static bool d()
		{
			return Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow);
		}

		/// <summary>True while a forward or back key is held.</summary>
		public static bool e()
		{
			return InputState.a() || InputState.b();
		}

		/// <summary>True while a left or right key is held.</summary>
		public static bool f()
		{
			return InputState.c() || InputState.d();
		}
	}
}
