/*
 * Counts tp_DestroyTime down every frame and destroys this game object once it reaches zero.
 */
using UnityEngine;

public class tp_GameObjectDestroyer : MonoBehaviour 
{
	
	public float tp_DestroyTime = 5.0f;
	
	bool destroyfoo = true;


void Update (){
	bool tp_true = true;

	if (tp_DestroyTime >= 0.0f )
		tp_DestroyTime -= Time.deltaTime;

	if (tp_DestroyTime <= 0.0f && destroyfoo == tp_true ) {
		Destroy (gameObject);
		destroyfoo = false;
	}
}
}
