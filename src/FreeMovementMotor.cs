using UnityEngine;

/// <summary>
/// Walks its object along MovementDirection at WalkingSpeed and turns it toward FaceDirection,
/// once a frame.
/// </summary>
public class FreeMovementMotor : MonoBehaviour
{
	public float WalkingSpeed = 4f;

	public Vector3 MovementDirection = Vector3.zero;

	public Vector3 FaceDirection = Vector3.zero;

	/// <summary>
	/// How fast the object turns to its facing, as a fraction of the turn per second.
	/// </summary>
	public float TurningSmoothing = 10f;

	void Update()
	{
		Vector3 move = this.MovementDirection;
		move.y = 0f;
		if (move.sqrMagnitude > 1f)
		{
			move = move.normalized;
		}
		this.transform.position = this.transform.position + move * (this.WalkingSpeed * Time.deltaTime);
		Vector3 face = this.FaceDirection;
		face.y = 0f;
		if (face.sqrMagnitude > 0.0001f)
		{
			Quaternion target = Quaternion.LookRotation(face.normalized, Vector3.up);
			this.transform.rotation = Quaternion.Slerp(this.transform.rotation, target, Mathf.Clamp01(this.TurningSmoothing * Time.deltaTime));
		}
	}
}
