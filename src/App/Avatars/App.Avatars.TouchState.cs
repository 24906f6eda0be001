/*
 * Base for the touch states. Each event method returns the state that handles the next event, or
 * null to stop tracking. A finger in use by the waiting-room joystick counts as ended, as do
 * canceled and ended touches.
 */
namespace App.Avatars
{
	using UnityEngine;

	public abstract class TouchState
	{
		protected TouchInput input;

		public TouchState(TouchInput touchInput)
		{
			this.input = touchInput;
		}

		public abstract TouchState Begin(int touchIndex, Touch touch);

		public abstract TouchState Move(int touchIndex, Touch touch);

		public abstract TouchState End(int touchIndex, Touch touch);

		public abstract TouchState Update();

		protected bool IsTouchEnded(Touch touch)
		{
			return touch.fingerId == UIWaitingRoomJoyStick.Instance.CurrentFingerID || touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended;
		}
	}
}
