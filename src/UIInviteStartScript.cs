using UnityEngine;

public class UIInviteStartScript : MonoBehaviour
{
	// Use this for initialization
	void Awake ()
	{
	    gameObject.AddComponent<UIInviteRoot>();
	}
}
