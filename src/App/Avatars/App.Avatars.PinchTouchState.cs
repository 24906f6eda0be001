/*
 * A two-finger touch state that sets pinchZoom from how much the distance between its two tracked
 * fingers changes on each move. When one finger ends it hands over to a PanTouchState for the
 * other, and when both are gone Update returns null. Any further fingers are ignored.
 */
namespace App.Avatars
{
	using UnityEngine;

	public class PinchTouchState : TouchState
	{
		private int firstIndex;

		private int secondIndex;

		private Vector2 firstPosition = Vector2.zero;

		private Vector2 secondPosition = Vector2.zero;

		public PinchTouchState(TouchInput touchInput, int first, int second) : base(touchInput)
		{
			this.firstIndex = first;
			this.secondIndex = second;
			this.firstPosition = Input.GetTouch(first).position;
			this.secondPosition = Input.GetTouch(second).position;
		}

		public override TouchState Move(int index, Touch touch)
		{
			// The old distance is taken before the position is updated, so the difference covers
			// only this move.
			Vector2 vector = this.firstPosition - this.secondPosition;
			if (index == this.firstIndex)
			{
				this.firstPosition = touch.position;
			}
			else
			{
				if (index != this.secondIndex)
				{
					return this;
				}
				this.secondPosition = touch.position;
			}
			// The change in distance is divided by 1000 and clamped to [-1, 1]. Fingers moving
			// from 200 to 450 pixels apart give 0.25, and from 450 to 200 give -0.25.
			float num = ((this.firstPosition - this.secondPosition).magnitude - vector.magnitude) / 1000f;
			if (num > 1f)
			{
				num = 1f;
			}
			else if (num < -1f)
			{
				num = -1f;
			}
			this.input.pinchZoom = num;
			return this;
		}

		public override TouchState Begin(int index, Touch touch)
		{
			return this;
		}

		public override TouchState End(int index, Touch touch)
		{
			if (index == this.firstIndex)
			{
				return new PanTouchState(this.input, this.secondIndex);
			}
			if (index == this.secondIndex)
			{
				return new PanTouchState(this.input, this.firstIndex);
			}
			return this;
		}

		public override TouchState Update()
		{
			if (this.firstIndex < 0 || Input.touchCount <= this.firstIndex || base.IsTouchEnded(Input.GetTouch(this.firstIndex)) || this.secondIndex < 0 || Input.touchCount <= this.secondIndex || base.IsTouchEnded(Input.GetTouch(this.secondIndex)))
			{
				// When either finger is gone, the first finger is kept if it is still down,
				// otherwise the second.
				if (this.firstIndex >= 0 && Input.touchCount > this.firstIndex && !base.IsTouchEnded(Input.GetTouch(this.firstIndex)))
				{
					return new PanTouchState(this.input, this.firstIndex);
				}
				if (this.secondIndex >= 0 && Input.touchCount > this.secondIndex && !base.IsTouchEnded(Input.GetTouch(this.secondIndex)))
				{
					return new PanTouchState(this.input, this.secondIndex);
				}
				return null;
			}
			return this;
		}
	}
}
