using UnityEngine;

namespace App.Avatars
{
	/// <summary>
	/// The moving part of a player: the position, rotation, rigidbody and animation of its avatar
	/// object. Before the avatar exists the pose is kept and put on the object once it is there.
	/// </summary>
	public abstract class PlayerMovement
	{
		private Vector3 position = Vector3.zero;

		private Quaternion rotation = Quaternion.identity;

		/// <summary>
		/// The avatar object that this movement moves, or null while it is not built.
		/// </summary>
		public abstract GameObject GetAvatar();

		/// <summary>
		/// Encodes a facing angle in degrees for the move messages: hundredths of a degree in
		/// [0, 36000).
		/// </summary>
		public static int EncodeAngle(float degree)
		{
			return ((int)Mathf.Floor(Mathf.Repeat(degree, 360f) * 100f)) % 36000;
		}

		public Transform GetTransform()
		{
			GameObject avatar = this.GetAvatar();
			return (avatar == null) ? null : avatar.transform;
		}

		public Vector3 GetOriginalPosition()
		{
			Transform transform = this.GetTransform();
			if (transform != null)
			{
				this.position = transform.position;
			}
			return this.position;
		}

		public Quaternion GetOriginalRotation()
		{
			Transform transform = this.GetTransform();
			if (transform != null)
			{
				this.rotation = transform.rotation;
			}
			return this.rotation;
		}

		/// <summary>
		/// Places the avatar at pPosition.
		/// </summary>
		public void SetPosition(Vector3 pPosition)
		{
			this.position = pPosition;
			Transform transform = this.GetTransform();
			if (transform != null)
			{
				transform.position = pPosition;
			}
		}

		/// <summary>
		/// Turns the avatar to pRotation.
		/// </summary>
		public void SetRotation(Quaternion pRotation)
		{
			this.rotation = pRotation;
			Transform transform = this.GetTransform();
			if (transform != null)
			{
				transform.rotation = pRotation;
			}
		}

		/// <summary>
		/// Moves the avatar by pDelta, in world space when pWorld is set, otherwise along the
		/// avatar's own axes.
		/// </summary>
		public void MoveBy(Vector3 pDelta, bool pWorld)
		{
			Vector3 delta = pWorld ? pDelta : (this.GetOriginalRotation() * pDelta);
			this.SetPosition(this.GetOriginalPosition() + delta);
		}

		public Rigidbody GetRigidbody()
		{
			GameObject avatar = this.GetAvatar();
			return (avatar == null) ? null : avatar.rigidbody;
		}

		/// <summary>
		/// The wrap mode of the avatar's animation; Default while there is none.
		/// </summary>
		public WrapMode GetWrapMode()
		{
			GameObject avatar = this.GetAvatar();
			Animation animation = (avatar == null) ? null : avatar.animation;
			return (animation == null) ? default(WrapMode) : animation.wrapMode;
		}

		public void SetWrapMode(WrapMode pWrapMode)
		{
			GameObject avatar = this.GetAvatar();
			Animation animation = (avatar == null) ? null : avatar.animation;
			if (animation != null)
			{
				animation.wrapMode = pWrapMode;
			}
		}
	}
}
