/*
 * Makes this object follow target transforms. With one target and all rotation axes linked, it
 * copies that target's position and rotation. Otherwise it averages the targets' positions and
 * Euler angles per axis, adds per-axis offsets, and leaves unlinked axes as they are. When Smooth
 * is on, each frame moves only SmoothFactor of the way from the last applied value toward the
 * result.
 */
using UnityEngine;

[System.Serializable]
public class XYZBool
{
	public bool linkX;
	public float xOffset;

	public bool linkY;
	public float yOffset;

	public bool linkZ;
	public float zOffset;

	/// <summary>
	/// Copies all six link settings from another instance; assigning an instance to itself does
	/// nothing.
	/// </summary>
	public void Assign(XYZBool other)
	{
		if (this == other)
			return;

		linkX = other.linkX;
		xOffset = other.xOffset;

		linkY = other.linkY;
		yOffset = other.yOffset;

		linkZ = other.linkZ;
		zOffset = other.zOffset;
	}
}

[AddComponentMenu("ArtCode/Object Linker")]
public class tp_ObjectLinker : MonoBehaviour 
{
	public Transform[] tagetObject;
	float objectCount;
	public XYZBool linkPosition = new XYZBool();
	public XYZBool linkRotation = new XYZBool();

    public bool Smooth { get; set; }
	
    Vector3 lastPosition;
	Vector3 lastRotation;

    public float SmoothFactor { get; set; }

    // 단일 타겟일때
    Quaternion lastRotation_SingleTarget = Quaternion.identity;
	void Start()
	{
		objectCount = tagetObject.Length;
	}

	void LateUpdate()
	{
		float x = 0;
		float y = 0;
		float z = 0;
		
		float rx = 0;
		float ry = 0;
		float rz = 0;
		
		objectCount = 0;

		if (tagetObject == null)
			return;
		
		// 로테이션이 모두 연결되어있고.. 타겟이 하나일때
		if (1 == tagetObject.Length &&
			true == linkRotation.linkX &&
			true == linkRotation.linkY &&
			true == linkRotation.linkZ)
		{
			// Position is copied in full here; linkPosition flags and offsets are ignored.
			Transform target = tagetObject[0];

			if (Smooth)
			{
				// 타겟팅(위치)..
				Vector3 charTargetPos = target.transform.position;
				// Blends toward the target. With SmoothFactor 0.5, a last x of 0 and a target x of
				// 10 give 5, then 7.5 the next frame. lastPosition starts at the origin, so the
				// first frame blends from there.
				charTargetPos = charTargetPos*SmoothFactor + lastPosition*(1 - SmoothFactor);				
				
				// 적용..
				transform.position = charTargetPos;

				// 마지막으로 공유한 위치 갱신..
				lastPosition = transform.position;
				
				// 단일 타겟의 로테이션 심즈 처리..
				if (lastRotation_SingleTarget != Quaternion.identity)
				{
					// An identity value means no rotation has been applied yet, so the first frame
					// snaps to the target instead.
					transform.rotation = Quaternion.Slerp(lastRotation_SingleTarget, target.transform.rotation, SmoothFactor);
				}
				else
				{
					transform.rotation = target.transform.rotation;
				}
				
				// 마지막으로 공유한 회전값 갱신..
				lastRotation_SingleTarget = transform.rotation;
			}
			else
			{
				// 타겟팅(위치&회전)..
				transform.position = target.transform.position;
				transform.rotation = target.transform.rotation;
			}
			
			return;
		}
		
		foreach (Transform childObject in tagetObject)
		{
			// Null targets are skipped and not counted in the average.
			if (childObject == null)
				continue;
			
			x += childObject.transform.position.x;
			y += childObject.transform.position.y;
			z += childObject.transform.position.z;
			// Angles are summed as raw 0–360 Euler values, so targets at 350 and 10 degrees
			// average to 180.
			rx += childObject.transform.eulerAngles.x;
			ry += childObject.transform.eulerAngles.y;
			rz += childObject.transform.eulerAngles.z;
			objectCount += 1;
		}
		
		// With no valid targets the divisor becomes 1, so linked axes get just their offset.
		if (objectCount == 0)
			objectCount = 1;
		
		// Unlinked axes keep this object's current value.
		if (linkPosition.linkX == false)
		{
			x = transform.position.x;
		}
		else
		{
			x /= objectCount;
			x += linkPosition.xOffset;
		}
		
		if (linkPosition.linkY == false)
		{
			y = transform.position.y;
		}
		else
		{
			y /= objectCount;
			y += linkPosition.yOffset;
		}
		
		if (linkPosition.linkZ == false)
		{
			z = transform.position.z;
		}
		else
		{
			z /= objectCount;
			z += linkPosition.zOffset;
		}
		
		if (linkRotation.linkX == false)
		{
			rx = transform.eulerAngles.x;
		}
		else
		{
			rx /= objectCount;
			rx += linkRotation.xOffset;
		}
		
		if (linkRotation.linkY == false)
		{
			ry = transform.eulerAngles.y;
		}
		else
		{
			ry /= objectCount;
			ry += linkRotation.yOffset;
		}
		
		if (linkRotation.linkZ == false)
		{
			rz = transform.eulerAngles.z;
		}
		else
		{
			rz /= objectCount;
			rz += linkRotation.zOffset;
		}
		

		if (Smooth)
		{
			// 타겟팅 위치..
			Vector3 charTargetPos = new Vector3(x, y, z);
			charTargetPos = charTargetPos*SmoothFactor + lastPosition*(1 - SmoothFactor);				
			
			// 타겟팅 위치 적용..
			transform.position = charTargetPos;
			
			// 마지막으로 공유한 위치 업데이트..
			lastPosition = transform.position;
			
			
			// 타겟팅 회전..
			Vector3 charTargetRot = new Vector3(rx, ry, rz);
			// Rotation is blended the same way on Euler angles, starting from lastRotation.
			charTargetRot = charTargetRot*SmoothFactor + lastRotation*(1 - SmoothFactor);				
			
			// 타겟팅 회전 적용..
			transform.eulerAngles = charTargetRot;
			
			// 마지막으로 공유한 회전값 업데이트..
			lastRotation = transform.eulerAngles;
		}
		else
		{
			transform.position = new Vector3(x, y, z);
			transform.eulerAngles = new Vector3(rx, ry, rz);
		}
	}

	/// <summary>
	/// 대상들과 연결합니다.
	/// </summary>
	/// <param name="position">동기화할 위치 전달 옵션 */</param>
	/// <param name="rotation">동기화할 회전 전달 옵션 */</param>
	/// <param name="targets">동기화할 대상 */</param>
	public void Init(XYZBool position, XYZBool rotation, params Transform[] targets)
	{
		// Values are copied into the existing link settings instead of keeping the caller's
		// objects.
		linkPosition.Assign(position);
		linkRotation.Assign(rotation);
		Init(targets);
	}

	/// <summary>
	/// 대상들과 연결합니다.
	/// </summary>
	///<param name="targets">연결할 Transform 목록</param>
	public void Init(params Transform[] targets)
	{
		// The array is kept by reference, so later changes to it change which targets are
		// followed.
		tagetObject = targets;
		objectCount = targets.Length;
	}
}
