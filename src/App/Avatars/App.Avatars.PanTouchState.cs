/*
 * A one-finger touch state that turns the movement of its tracked finger into pan velocity on the
 * shared TouchInput. A second finger going down hands over to a PinchTouchState, and the tracked
 * finger ending returns null, which leaves TouchInput idle.
 */
namespace App.Avatars
{
	using UnityEngine;

	public class PanTouchState : TouchState
	{
		private Vector2 lastPosition;

		private float sensitivity = 0.3f;

		private int touchIndex;

		public PanTouchState(TouchInput touchInput, int index) : base(touchInput)
		{
			this.touchIndex = index;
			this.lastPosition = Input.GetTouch(this.touchIndex).position;
		}

		public override TouchState Update()
		{
			if (Input.touchCount <= this.touchIndex || (this.touchIndex >= 0 && base.IsTouchEnded(Input.GetTouch(this.touchIndex))))
			{
				return null;
			}
			return this;
		}

		public override TouchState Move(int index, Touch touch)
		{
			if (index == this.touchIndex)
			{
				Vector2 vector = touch.position - this.lastPosition;
				this.lastPosition = touch.position;
				// Horizontal movement sets the y component and vertical movement sets x, negated,
				// both scaled by sensitivity. For example, a move of (10, -4) sets y to 3 and x to
				// 1.2. A component under 1 pixel keeps its previous value.
				if (Mathf.Abs(vector.x) >= 1f)
				{
					float y = vector.x * this.sensitivity;
					this.input.panVelocity.y = y;
				}
				if (Mathf.Abs(vector.y) >= 1f)
				{
					float x = -vector.y * this.sensitivity;
					this.input.panVelocity.x = x;
				}
			}
			return this;
		}

		public override TouchState Begin(int index, Touch touch)
		{
			if (index == this.touchIndex)
			{
				this.lastPosition = touch.position;
				return this;
			}
			return new PinchTouchState(this.input, this.touchIndex, index);
		}

		public override TouchState End(int index, Touch touch)
		{
			if (index == this.touchIndex)
			{
				return null;
			}
			return this;
		}
	}
}
