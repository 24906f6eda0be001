/*
 * Spawns clones of createOBJ as children in repeating cycles of interval+duration seconds. During
 * the first duration seconds of each cycle, a seed loop makes a clone every
 * seedInterval+seedDuration seconds, and each clone is destroyed after seedDuration. When the
 * active part ends, that cycle's clones are destroyed and createNum drops by one. A negative
 * duration or seedDuration counts as infinite. Once createNum is used up and autoDestory is set,
 * the component or its object is removed when no children remain.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("ArtCode/Object Creater")]
public class tp_OBJCreater : MonoBehaviour
{
	public GameObject createOBJ;
	
	GameObject clone;
	
	float enableTime;
	
	public int createNum = 5;
	public float firstInterval = 5.0f;
	
	float startTime;
	float durationTime;
	public float interval = 2.0f;
	public float duration = 1.0f;
	
	float seedStartTime;
	public float seedInterval = 0.2f;
	public float seedDuration = 0.2f;
	
	public bool autoDestory;
	public App.Visibility destory;
	
	float mainLoopTime;
	
	ArrayList createOBJArray = new ArrayList ();
	bool seedFirstCreate = true;
	
	bool straightCreate;
	bool goCreate;
	bool startCreate;
	
	void Start ()
	{
		duration = resetValue (duration);

		// With an endless active phase there is no rest and only one cycle.
		if (duration == Mathf.Infinity) {
			interval = 0.0f;
			createNum = 1;
		}
			
		seedDuration = resetValue (seedDuration);
		if (seedDuration == Mathf.Infinity) {
			seedInterval = 0.0f;
		}
			
		if (createNum <= 0) {
			// A zero or negative createNum means unlimited cycles, because Update keeps resetting
			// it to 999.
			straightCreate = true;
		}
			
		mainLoopTime = (interval + duration);
		enableTime = Time.time;
	}
	
	void OnEnable ()
	{
		enableTime = Time.time;
	}
	
	void OnDisable ()
	{
		startCreate = false;
		if (null != clone) {
			Destroy (clone);
		}
	}
	
	void Update ()
	{
		if (straightCreate) {
			createNum = 999;
		}
			
		if (firstInterval + enableTime - Time.time <= 0 && !startCreate) {
			// startTime is backdated one whole loop so a cycle starts this frame, and durationTime
			// is backdated by interval so the cycle ends duration seconds later. With interval 2,
			// duration 1 and a start at 5 s, clones spawn from 5 to 6 s, then from 8 to 9 s.
			startTime = Time.time - mainLoopTime;
			durationTime = Time.time - (interval);
			startCreate = true;
		}
		
		if (createNum > 0 && startCreate) {
			if (duration == Mathf.Infinity) {
				creater (createOBJ, ref seedStartTime, seedInterval, seedDuration);
			} else {
				if (Time.time - startTime >= mainLoopTime) {
					goCreate = true;
					seedFirstCreate = true;
					startTime = Time.time;
					// Backdated so the first clone of the cycle spawns at once.
					seedStartTime = Time.time - (seedInterval + seedDuration);
				}
				
				if (Time.time - durationTime >= mainLoopTime) {
					durationTime = Time.time;
					goCreate = false;
					createNum--;
					seedFirstCreate = true;
					
					foreach (GameObject obj in createOBJArray) {
						if (obj != null) {
							Destroy (obj);
						}
					}
					createOBJArray.Clear ();
				}
				
				if (goCreate) {
					creater (createOBJ, ref seedStartTime, seedInterval, seedDuration);
				}
			}
		}
		
		// Waits until this object has no children left.
		if (createNum <= 0 && autoDestory && transform.childCount == 0) {
			switch (destory) {
			case App.Visibility.Hidden:
				Destroy (this);
				break;
			case App.Visibility.Shown:
				Destroy (gameObject);
				break;
			}
		}
	}
	
	void creater (GameObject obj, ref float seedStartTime, float interval, float duration)
	{
		if (duration == Mathf.Infinity) {
			if (seedFirstCreate) {
				clone = (GameObject)Instantiate (createOBJ, transform.position, transform.rotation);
				clone.transform.parent = transform;
				createOBJArray.Add (clone);
				seedFirstCreate = false;
			}
		} else if (Time.time - seedStartTime >= (interval + duration)) {
			clone = (GameObject)Instantiate (createOBJ, transform.position, transform.rotation);
			clone.transform.parent = transform;
			createOBJArray.Add (clone);

			Destroy (clone, duration);		
			seedStartTime = Time.time;
		}
	}
	
	float resetValue (float val)
	{
		if (val < 0) {
			return Mathf.Infinity;
		} else {
			return val;
		}
	}
}
