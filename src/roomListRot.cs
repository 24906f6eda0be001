using UnityEngine;

/// <summary>
/// Rotates the room list by 90 degrees per click; rotating is 0 when idle, 1 going forward and 2
/// going backward.
/// </summary>
public class roomListRot : MonoBehaviour {
	public GameObject nextButton;
	public GameObject preButton;
	private Vector3 startAngles;
	private float nowTime;
	private int rotating;
	public float speed = 0.1f;

	private int steps;
	// Use this for initialization
	void Start () {
		nowTime = Time.time;
		Instance = this;
	}
	
	// Update is called once per frame
	void Update () {
		if( rotating == 1 ){
			transform.localEulerAngles = rotateRoot( startAngles, Time.time - nowTime,true );
		}else if( rotating == 2 ){
			transform.localEulerAngles = rotateRoot( startAngles, Time.time - nowTime,false  );
		}
	}
	
	internal static roomListRot Instance { get; set; }
	
	public void OnClick(GameObject obj) {
		// Clicks during a turn are ignored, so steps stays equal to the number of completed steps.
		if( rotating != 0)
			return ;
		if( obj.name == "button_next"){
			startAngles = transform.localEulerAngles;
			nowTime = Time.time;
			rotating = 1;
			++steps;
		}else if( obj.name == "button_previus"){
			rotating = 2;
			--steps;
			startAngles = transform.localEulerAngles;
			nowTime = Time.time;
		}
	}
	
	Vector3 rotateRoot( Vector3 rot ,float time ,bool reverseFoo){
		Vector3 tempV3;
		if( reverseFoo ){
			// The cosine ease goes from 0 to 90 degrees as time*speed goes from 0 to pi.
			tempV3 = new Vector3(rot.x ,rot.y+( 1 - Mathf.Cos(time*speed))/2*90 ,rot.z  );
		}else{
			tempV3 = new Vector3(rot.x ,rot.y-( 1 - Mathf.Cos(time*speed))/2*90 ,rot.z  );
		}
		// Near the end of the half cycle the angle snaps to steps*90, which removes accumulated drift;
		// with speed 0.1 this takes about 31 seconds.
		if(( 180 / Mathf.PI ) * time * speed >= 179){
			tempV3 = new Vector3(rot.x ,steps*90 ,rot.z  );
			rotating = 0;
		}
		return tempV3;
	}
}
