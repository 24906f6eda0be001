/*
 * Keeps its UITexture hidden until a capture arrives, then shrinks it to 40% of screen size with a
 * bounce over 1.5 seconds. It then hides again and broadcasts _OnSplit4 through the parent's
 * hierarchy so the quarter pieces take over, and the parent is destroyed SplitingTime seconds
 * later.
 */
using UnityEngine;
using System.Collections;

public class MBSnapshotSplit4 : MonoBehaviour
{
	public Texture Texture;

	private Transform _transform;
	private Material _material;

	public readonly float SplitingTime = 1.5f;

	void Start()
	{
		_transform = transform;
		UITexture uiTexture = GetComponent<UITexture>();
		uiTexture.enabled = false;
	}

	private IEnumerator _OnSnapshotScreen(Texture texture)
	{
		UITexture uiTexture = GetComponent<UITexture>();
		uiTexture.enabled = true;
		_material = Instantiate(uiTexture.material) as Material;
		uiTexture.material = _material;
		_material.mainTexture = texture;
		// Kept so each piece can read the capture from this script.
		Texture = texture;

		int width = Screen.width;
		int height = Screen.height;

		Vector3 position = _transform.position;
		_transform.position = new Vector3(position.x, position.y, position.z + MBSnapshotScreen.DeltaZ);
		_transform.localScale = new Vector3(width, height, 1f);

		float actionTime = 1.5f;
		float dstWidth = width * 0.4f;
		float dstHeight = height * 0.4f;
		iTween.ScaleTo(gameObject, iTween.Hash("x", dstWidth, "y", dstHeight, "time", actionTime, "easetype", "easeOutBounce"));

		yield return new WaitForSeconds(actionTime);

		uiTexture.enabled = false;
		_transform.parent.BroadcastMessage("_OnSplit4", this);
		Destroy(_transform.parent.gameObject, SplitingTime);
	}
}
