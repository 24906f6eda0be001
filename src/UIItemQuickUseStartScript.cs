/*
 * On Awake, attaches a UIItemQuickUseRoot component to this same game object.
 */
using UnityEngine;

public class UIItemQuickUseStartScript : MonoBehaviour
{
	private void Awake()
	{
		gameObject.AddComponent<UIItemQuickUseRoot>();
	}
}
