using UnityEngine;

/// <summary>
/// The loading screen shown while a world loads; it lives across level loads and is made when first
/// asked for.
/// </summary>
public class MBLoadingUIRoot : MonoBehaviour
{
	private static MBLoadingUIRoot _instance;

	public static MBLoadingUIRoot Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject root = new GameObject("MBLoadingUIRoot");
				DontDestroyOnLoad(root);
				_instance = root.AddComponent<MBLoadingUIRoot>();
			}
			return _instance;
		}
	}

	public bool Opened { get; private set; }

	public void Open()
	{
		Opened = true;
	}

	public void Close()
	{
		Opened = false;
	}
}
