/*
 * Drives effect objects from NGUI hover, click and press messages. Hover and press show their
 * effects while active and hide them on release, click only shows its effects, and enabling the
 * component hides all three sets.
 */
using UnityEngine;

public class ButtonGfx : MonoBehaviour
{
	public Transform[] onHover = new Transform[1];
	public Transform[] onClick = new Transform[1];
	public Transform[] onPress = new Transform[1];
	
	void OnEnable()
	{
		Hide(onHover);
		Hide(onClick);
		Hide(onPress);
	}
	
	void OnClick()
	{
		Trigger( onClick );
	}
	
	void OnPress(bool press)
	{
		if (enabled)
		{
			if (press) Trigger( onPress );
			else Hide( onPress );
		}
	}
	
	void OnHover (bool press)
	{
		if (enabled)
		{
			if (press) Trigger( onHover );
			else Hide( onHover );
		}
	}
 
	void Trigger(Transform[] gfx)
	{
		if (gfx != null)
		{
			for (int i = 0; i < gfx.Length; ++i)
			{
				if (gfx[i] != null)
				{
					// Deactivating first makes an already visible effect run its enable logic
					// again.
					gfx[i].gameObject.SetActive(false);
					gfx[i].gameObject.SetActive(true);
				}
			}
		}
	}
 
	void Hide (Transform[] gfx)
	{
		if (gfx != null)
		{
			for (int i = 0; i < gfx.Length; ++i)
			{
				if (gfx[i] != null)
				{
					gfx[i].gameObject.SetActive(false);
				}
			}
		}
	}
}
