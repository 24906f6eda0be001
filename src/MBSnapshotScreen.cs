/*
 * After the first frame ends, renders the main camera once into a screen-sized RenderTexture and
 * sends it to this object's _OnSnapshotScreen receivers, destroying it with the component. DeltaZ
 * lowers a shared static by 0.0001 on each read.
 */
using UnityEngine;
using System.Collections;

public class MBSnapshotScreen : MonoBehaviour
{
	private static float _deltaZ;

	private RenderTexture _snapshotTexture;

	private IEnumerator Start()
	{
		yield return new WaitForEndOfFrame();

		Camera mainCamera = Camera.main;
		int width = Screen.width;
		int height = Screen.height;

		_snapshotTexture = new RenderTexture(width, height, 24);
		mainCamera.targetTexture = _snapshotTexture;
		mainCamera.Render();
		mainCamera.targetTexture = null;

		SendMessage("_OnSnapshotScreen", _snapshotTexture);
	}

	void OnDestroy()
	{
		Destroy(_snapshotTexture);
	}

	public static float DeltaZ
	{
		get
		{
			_deltaZ -= 0.0001f;
			return _deltaZ;
		}
	}
}
