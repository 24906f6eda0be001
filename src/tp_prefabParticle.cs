/*
 * Spawns clones of prefab under a generated root object. After startTime seconds it makes
 * numPerTime clones every intervald seconds until maxNum exist. Each clone gets a random position
 * offset, local rotation and scale drawn from the ranges in pos, rot and scale. The root is
 * destroyed destoryTime seconds after enabling when that value is not negative, and also on
 * disable, which ends spawning.
 */
using System.Collections;
using UnityEngine;
[System.Serializable]
public class Random2{
	public float max;
	public float min;
}
[System.Serializable]
public class RandomVector3{
	public Random2 X;
	public Random2 Y;
	public Random2 Z;
}


public class tp_prefabParticle : MonoBehaviour {
	public GameObject prefab;
	public int numPerTime = 1;
	public float startTime = 0;
	public int maxNum = 0;
	public float destoryTime = -1;
	public bool constrain = true;			//约束等比缩放
	public float intervald = 1.0f;
	
	public RandomVector3 pos;
	public RandomVector3 rot;
	public RandomVector3 scale;
	
	public bool noParent;
	
	private GameObject root;
	private bool _first = true;
	private float _startTime;
	private float _nowTime;
	
	private ArrayList cloneArray = new ArrayList();
	

	void OnEnable(){
		if(prefab == null) return;
		_startTime = Time.time;
		_nowTime = Time.time;
		_first = true;
		if(root == null){
			root = new GameObject();
			root.name = prefab.name+"_subRoot";
			root.transform.position = transform.position;
			// With noParent the root stays where this object was when enabled and does not follow
			// it.
			if(!noParent)root.transform.parent = transform;
		}

		if(destoryTime >= 0)
			Destroy(root, destoryTime);
			
		cloneArray.Clear();
	}

	void OnDisable(){
		Destroy(root);
		cloneArray.Clear();
	}
	
	void Update () {
	
		if(Time.time - _startTime - startTime < 0f)
			return ;
		
		if(_first){
			// Backdating by one interval makes the first batch spawn as soon as the delay ends.
			_nowTime = Time.time - intervald;		
			_first = false;
		}
		
		// Once the root has been destroyed, by its timer or otherwise, the clone list is cleared
		// and spawning stops.
		if(prefab == null || root == null){
			cloneArray.Clear();
			return;
		}
		
		// Stops once the count reaches maxNum; a negative maxNum means no cap, and 0 spawns
		// nothing.
		if( maxNum >= 0 && cloneArray.Count > maxNum -1)
			return;
		if(Time.time - _nowTime >= intervald){
			for(int i = 0; i < numPerTime; i ++){
				Vector3 position = randomVector3(pos) + transform.position;
				GameObject clone = (GameObject)Instantiate(prefab, position, root.transform.rotation);
				
				clone.transform.parent = root.transform;
				
				clone.transform.localEulerAngles = randomVector3(rot);


				// Uniform scaling draws from the X range only.
				if(constrain){
					float rateScale = Random.Range(scale.X.max,scale.X.min);
					clone.transform.localScale = new Vector3(rateScale,rateScale,rateScale);
				}else{
					clone.transform.localScale = randomVector3(scale);
				}
				
				clone.name = prefab.name+cloneArray.Count;
				cloneArray.Add(clone);
				
				if( maxNum >= 0 && cloneArray.Count > maxNum -1)
					return;
			}
			_nowTime = Time.time;
		}
	}
	
	private Vector3 randomVector3(RandomVector3 vec3){
		float x = Random.Range(vec3.X.max,vec3.X.min);
		float y = Random.Range(vec3.Y.max,vec3.Y.min);
		float z = Random.Range(vec3.Z.max,vec3.Z.min);
		
		return new Vector3(x,y,z);
	}
}
