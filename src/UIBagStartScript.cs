/*
 * On Awake, attaches a UIItemBagRoot component to this same game object.
 */
using UnityEngine;

public class UIBagStartScript : MonoBehaviour
{
	private void Awake()
	{
		gameObject.AddComponent<UIItemBagRoot>();
	}
}
