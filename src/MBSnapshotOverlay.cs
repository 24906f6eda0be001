/*
 * Takes a screen capture through the _OnSnapshotScreen message and shows it on its own copy of the
 * UITexture material. It shrinks to 40% of screen size with a bounce and a slight tilt over 2
 * seconds, then untilts, moves and fades over 1 second and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class MBSnapshotOverlay : MonoBehaviour
{
	private Transform _transform;
	private Material _material;

	void Awake()
	{
		_transform = transform;
	}

	private IEnumerator _OnSnapshotScreen(Texture texture)
	{
		UITexture uiTexture = GetComponent<UITexture>();
		_material = Instantiate(uiTexture.material) as Material;
		uiTexture.material = _material;
		_material.mainTexture = texture;

		int width = Screen.width;
		int height = Screen.height;

		Vector3 position = _transform.position;
		// Each DeltaZ read lowers a shared value, so every overlay gets its own depth.
		_transform.position = new Vector3(position.x, position.y, position.z + MBSnapshotScreen.DeltaZ);
		_transform.localScale = new Vector3(width, height, 1f);

		float actionTime = 2f;
		float dstWidth = width * 0.4f;
		float dstHeight = height * 0.4f;
		iTween.ScaleTo(gameObject, iTween.Hash("x", dstWidth, "y", dstHeight, "time", actionTime, "easetype", "easeOutBounce"));

		// Random.value in 0 to 1 gives a tilt between -0.15 and 0.15; the second phase rotates by
		// the negative to undo it.
		float rotate = (Random.value - 0.5f) * 0.3f;
		iTween.RotateBy(gameObject, iTween.Hash("z", rotate, "time", actionTime));

		yield return new WaitForSeconds(actionTime);

		actionTime = 1f;
		iTween.RotateBy(gameObject, iTween.Hash("z", -rotate, "time", actionTime));
		iTween.MoveTo(gameObject, iTween.Hash("x", 1f, "y", -0.5f, "time", actionTime));
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "onupdate", "_fadeOut", "time", actionTime));
		Destroy(gameObject, actionTime);
	}

	private void _fadeOut(float factor)
	{
		_material.SetFloat("_Alpha", factor);
	}
}
