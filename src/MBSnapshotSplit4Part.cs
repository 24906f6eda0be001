/*
 * Each piece answers _OnSplit4 by showing one quarter of the capture at half the splitter's scale.
 * It sets texture scale 0.5 and an offset chosen by Direction, steps half its own size toward its
 * corner, then moves outward over SplitingTime.
 */
using UnityEngine;

public class MBSnapshotSplit4Part : MonoBehaviour
{
	public SplitPosition Direction;

	private Transform _transform;
	private Material _material;

	void Start()
	{
		_transform = transform;
	}

	private void _OnSplit4(MBSnapshotSplit4 script)
	{
		UITexture uiTexture = GetComponent<UITexture>();
		_material = Instantiate(uiTexture.material) as Material;
		uiTexture.material = _material;
		_material.mainTexture = script.Texture;
		_transform.localScale = script.transform.localScale * 0.5f;

		Vector3 position = _transform.localPosition;
		Vector3 scale = _transform.localScale;
		float time = script.SplitingTime;
		// On 1920 by 1080 the splitter ends 768 wide, so a piece is 384 and moveX is (1920 + 192)
		// / 1080, about 1.96; moveY stays 1.
		float moveX = (Screen.width + scale.x * 0.5f) / Screen.height;
		float moveY = 1f;

		_material.SetTextureScale("_MainTex", new Vector2(0.5f, 0.5f));

		switch(Direction)
		{
		case SplitPosition.TopLeft:
			// UV y 0.5 picks the upper half, matching the upward placement of the top pieces.
			_material.SetTextureOffset("_MainTex", new Vector2(0f, 0.5f));
			_transform.localPosition = new Vector3(position.x - scale.x * 0.5f, position.y + scale.y * 0.5f, position.z);
			iTween.MoveBy(gameObject, iTween.Hash("x", -moveX, "y", moveY, "time", time));
			break;
		case SplitPosition.TopRight:
			_material.SetTextureOffset("_MainTex", new Vector2(0.5f, 0.5f));
			_transform.localPosition = new Vector3(position.x + scale.x * 0.5f, position.y + scale.y * 0.5f, position.z);
			iTween.MoveBy(gameObject, iTween.Hash("x", moveX, "y", moveY, "time", time));
			break;
		case SplitPosition.BottomLeft:
			_material.SetTextureOffset("_MainTex", new Vector2(0f, 0f));
			_transform.localPosition = new Vector3(position.x - scale.x * 0.5f, position.y - scale.y * 0.5f, position.z);
			iTween.MoveBy(gameObject, iTween.Hash("x", -moveX, "y", -moveY, "time", time));
			break;
		case SplitPosition.BottomRight:
			_material.SetTextureOffset("_MainTex", new Vector2(0.5f, 0f));
			_transform.localPosition = new Vector3(position.x + scale.x * 0.5f, position.y - scale.y * 0.5f, position.z);
			iTween.MoveBy(gameObject, iTween.Hash("x", moveX, "y", -moveY, "time", time));
			break;
		}
	}

	public enum SplitPosition
	{
		TopLeft = 0,
		TopRight = 1,
		BottomLeft = 2,
		BottomRight = 3
	}
}
