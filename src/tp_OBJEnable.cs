/*
 * Each enable starts a timer that activates enableOBJ after enableTime seconds and deactivates it
 * disableTime seconds after the enable. Disabling this component deactivates it at once.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("ArtCode/Object Enable")]
public class tp_OBJEnable : MonoBehaviour 
{
	public GameObject enableOBJ;
	public float enableTime = 1;
	public float disableTime = 6;

	void OnEnable ()
	{
		StartCoroutine (_CoEnable ());
	}

	void OnDisable ()
	{
		NGUITools.SetActive (enableOBJ, false);	
	}

	IEnumerator _CoEnable ()
	{
		if (enableTime < 0) {
			enableTime = 0;
		}
		yield return new WaitForSeconds (enableTime);
		NGUITools.SetActive (enableOBJ, true);

		float intervel = disableTime - enableTime;
		if (intervel < 0) {
			intervel = 0;
		}
		yield return new WaitForSeconds (intervel);
		NGUITools.SetActive (enableOBJ, false);	
	}
}
