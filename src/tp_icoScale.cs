/*
 * Holds one inspector-editable value, icoScale, and has no behavior of its own.
 */
using UnityEngine;
[ExecuteInEditMode]
[AddComponentMenu("SelneNo/ico Scale")]
public class tp_icoScale : MonoBehaviour {
	
	public float icoScale = 1.0f;
	
}
