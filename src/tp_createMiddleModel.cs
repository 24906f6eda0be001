/*
 * Builds a rotating column at Start. stickNum stick clones are placed evenly on a circle of radius
 * around this object. Balls are then stacked up the sticks, each level putting a full-size ball on
 * one stick and a 0.7-scale ball on the stick roughly opposite. Every frame each ball's local z
 * sways on a sine wave and the whole object turns about Y. ballArray and myArray are filled in the
 * same order, so index i in one matches index i in the other.
 */
using System.Collections;
using UnityEngine;

public class tp_createMiddleModel : MonoBehaviour
{
	
	public GameObject stick;
	public GameObject ball;
	
	public int stickNum = 10;
	public float radius = 0.5f;
	
	public float stickSpeed = 1;
	public float ballSpeed = 0.05f;
	
	public float stickHeight = 5;
	private float ballSpace;
	
	
	
	private ArrayList stickArray = new ArrayList();
	private ArrayList ballArray = new ArrayList();
	private ArrayList myArray = new ArrayList();
	
	private void Start(){
		float height = 0.5f;
		
		// Angular step between sticks, e.g. 10 sticks give 36 degrees.
		float  interval = 360f/stickNum;

		
		for(int i = 0; i < stickNum; i++){
			float x  = Mathf.Cos(i*interval*Mathf.Deg2Rad)*radius;
			float z  = Mathf.Sin(i*interval*Mathf.Deg2Rad)*radius;
			Vector3 stickPos = new Vector3(x, height, z);
			GameObject clone = (GameObject)GameObject.Instantiate(stick, stickPos, stick.transform.rotation);
			clone.transform.parent = transform;
			stickArray.Add(clone);
		}
		float ballH = 0;
		// Vertical gap between levels, e.g. stickHeight 5 and 10 sticks give 0.5. ballH keeps
		// rising through both passes, so 2 * stickNum levels are made.
		ballSpace =( stickHeight/stickNum)*1f;
		// flag starts half the ring away and steps with the loop, so the small ball goes on the
		// stick about opposite; after a full pass it is back where it started.
		int flag = stickArray.Count/2;
		Vector3 ballPos;
		 foreach(GameObject g in stickArray){
				ballH += ballSpace;
				ballPos = new Vector3(g.transform.position.x, ballH, g.transform.position.z);
				GameObject mG = (GameObject)GameObject.Instantiate(ball, ballPos, ball.transform.rotation);
				mG.transform.parent = g.transform;
				ballArray.Add(mG);
				// The starting local z is kept as the phase of that ball's sway.
				myArray.Add(mG.transform.localPosition.z);
				
				ballPos = new Vector3(((GameObject)stickArray[flag]).transform.position.x, ballH, ((GameObject)stickArray[flag]).transform.position.z);
				mG = (GameObject)GameObject.Instantiate(ball, ballPos, ball.transform.rotation);
				mG.transform.parent = ((GameObject)stickArray[flag]).transform;
				
				
				ballArray.Add(mG);
				mG.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
				myArray.Add(mG.transform.localPosition.z);
				flag ++;
				flag %= stickArray.Count;
		 }

		 foreach(GameObject g1 in stickArray){
				ballH += ballSpace;
				ballPos = new Vector3(g1.transform.position.x, ballH, g1.transform.position.z);
				GameObject mG = (GameObject)GameObject.Instantiate(ball, ballPos, ball.transform.rotation);
				mG.transform.parent = g1.transform;
				ballArray.Add(mG);
				myArray.Add(mG.transform.localPosition.z);
				
				ballPos = new Vector3(((GameObject)stickArray[flag]).transform.position.x, ballH, ((GameObject)stickArray[flag]).transform.position.z);
				mG = (GameObject)GameObject.Instantiate(ball, ballPos, ball.transform.rotation);
				mG.transform.parent = ((GameObject)stickArray[flag]).transform;
				
				ballArray.Add(mG);
				mG.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
				myArray.Add(mG.transform.localPosition.z);
				flag ++;
				flag %= stickArray.Count;
		 }

	}
	private void Update(){
		int i = 0;
		foreach(GameObject g in ballArray){
			// The sine of phase plus scaled time is mapped into 0 to stickHeight * 1.7 by
			// animateFloat.
			float NewRandomNumber = animateFloat((float)myArray[i] + Time.time*ballSpeed, 0, stickHeight*1.7f );
			Vector3 Movef = new Vector3(g.transform.localPosition.x, g.transform.localPosition.y, NewRandomNumber);

				g.transform.localPosition = Movef;
			i ++;
		}
		// Turns at stickSpeed * 10 degrees per second.
		transform.eulerAngles = new Vector3 (0.0f, Time.time * stickSpeed  * 10.0f, 0.0f );
	}
	
	private float animateFloat(float Value, float min, float max){
		// Maps sin from -1..1 onto min..max, e.g. sin 0 with max 8.5 and min 0 gives 4.25.
		float inputValue = (Mathf.Sin(Value) / 2 + 0.5f) * (max - min) + min ;
		return inputValue;
	}
}
