/*
 * On Awake, attaches a UIGameHelperRoot component to this same game object.
 */
using UnityEngine;

public class UIHelpStartScript : MonoBehaviour
{
	private void Awake()
	{
		gameObject.AddComponent<UIGameHelperRoot>();
	}
}
