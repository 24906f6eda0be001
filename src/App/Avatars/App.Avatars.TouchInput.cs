/*
 * Holds the pan and pinch output values and the current touch state. Each touch event is forwarded
 * to that state, and whatever state it returns is kept; after a null return, nothing is tracked
 * until the next touch begins.
 */
namespace App.Avatars
{
	using UnityEngine;

	public class TouchInput
	{
		public Vector3 panVelocity;

		public float pinchZoom;

		private TouchState state;

		public TouchInput()
		{
			this.Reset();
		}

		public void Reset()
		{
			// Only the outputs are cleared here; the current touch state is kept.
			this.panVelocity.Set(0f, 0f, 0f);
			this.pinchZoom = 0f;
		}

		public void Begin(int index, Touch touch)
		{
			// The first finger gets a pan state for itself, and that state's Begin returns the
			// same state.
			if (this.state == null)
			{
				this.state = new PanTouchState(this, index);
			}
			this.state = this.state.Begin(index, touch);
		}

		public void Move(int index, Touch touch)
		{
			if (this.state != null)
			{
				this.state = this.state.Move(index, touch);
			}
		}

		public void End(int index, Touch touch)
		{
			if (this.state != null)
			{
				this.state = this.state.End(index, touch);
			}
		}

		public void Update()
		{
			if (this.state != null)
			{
				this.state = this.state.Update();
			}
		}

		public TouchState CurrentState()
		{
			return this.state;
		}
	}
}
