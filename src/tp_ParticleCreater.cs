/*
 * Spawns clones of a legacy ParticleEmitter as children, up to CreateNum times. It shuts each
 * clone down after a timer or once it holds enough particles. mainAnimator.interval also serves as
 * the countdown to the next spawn: it starts at firstinterval and resets to interval+duration
 * after each spawn. While a clone exists, its length scale and the alpha of chosen color-animation
 * entries can ping-pong. When CreateNum runs out the component removes itself.
 */
using UnityEngine;

[AddComponentMenu("ArtCode/Particle Creater")]
public class tp_ParticleCreater : MonoBehaviour
{
	public MAINANIMATION mainAnimator;
	public SCALELENGTHANI scaleLengthAnimator;

	public PARTICLEALPHAANI particleAlphaAni;
	
	public ParticleEmitter Particle;
	
	public int CreateNum = 5;
	float MainloopTime;
	float scaleSpeedfoo;
	float DestroyTime;
		
	ParticleEmitter clone;
	Transform CloneTransform;
	ParticleAnimator cloneAnimator;

	float colorATime;
		
	bool HoldFire = true;
	bool Destroyfoo = true;

	
	void Start ()
	
	{
		
		// The loop time must be read before interval is overwritten by firstinterval.
		MainloopTime = (mainAnimator.interval + mainAnimator.duration);
		mainAnimator.interval = mainAnimator.firstinterval;
		
		if (mainAnimator.useMaxNum) {
			DestroyTime = mainAnimator.duration;
		} else {
			DestroyTime = (mainAnimator.interval + mainAnimator.duration);
		}
	}
	
	
	void Update ()
	{
		bool tp_true = true;

		if (CreateNum > 0) {
			
			if (mainAnimator.interval >= 0){
				mainAnimator.interval -= Time.deltaTime;
				HoldFire = true;
			}
			
			
			// HoldFire limits this to one spawn each time the countdown runs out.
			if (mainAnimator.interval <= 0.0f && HoldFire == tp_true) {
				clone = (ParticleEmitter)Instantiate (Particle, transform.position, transform.rotation);
				CloneTransform = clone.GetComponent<Transform>();
				CloneTransform.parent = GetComponent<Transform>();
				mainAnimator.interval = MainloopTime;
				HoldFire = false;
			}

			
			if (scaleLengthAnimator.useScaleLengthAni && clone != null) {
				ParticleRenderer particleRender = clone.GetComponent<ParticleRenderer>();
				// Length scale ping-pongs between lengthScalemin and lengthScalemax, which is 2 to
				// 5 with the defaults.
				particleRender.lengthScale = Mathf.PingPong (Time.time * scaleLengthAnimator.scaleSpeed, scaleLengthAnimator.lengthScalemax - scaleLengthAnimator.lengthScalemin) + scaleLengthAnimator.lengthScalemin;			
			}
			
			
			if (DestroyTime >= 0.0f) {
				DestroyTime -= Time.deltaTime;
				Destroyfoo = true;
			}
			
			// 애니메이션 MAX 발사 ON일때..
			if (mainAnimator.useMaxNum) {
				
				// With useMaxNum, shutdown waits for both the timer and at least maxNum live
				// particles, and the timer then restarts at 1 s.
				if (clone != null && DestroyTime <= 0.0f & clone.particleCount >= mainAnimator.maxNum & Destroyfoo == tp_true) {
					clone.maxEnergy = 0;
					cloneAnimator = clone.GetComponent<ParticleAnimator>();
					DestroyTime = 1.0f;
					CreateNum -= 1;
					Destroyfoo = false;
				}
				
				// 애니메이션 MAX 발사 OFF 일때..
			} else {
				
				// Without useMaxNum, the clone is shut down on the timer alone and set to
				// autodestruct, and the timer restarts at the full loop time.
				if (clone != null && DestroyTime <= 0.0f & Destroyfoo == tp_true) {
					clone.maxEnergy = 0;
					cloneAnimator = clone.GetComponent<ParticleAnimator>();
					cloneAnimator.autodestruct = true;
					DestroyTime = MainloopTime;
					CreateNum -= 1;
					Destroyfoo = false;
				}
			}

			if (particleAlphaAni.useParticleAlpha & clone != null) {
				cloneAnimator = clone.GetComponent<ParticleAnimator>();
				// Alpha runs from 0 to 1 and back; at speed 1, one full rise and fall takes 20 s.
				colorATime = Mathf.PingPong(Time.time * particleAlphaAni.speed, 10 )/10;
				Color[] colorAnimation;
				colorAnimation = cloneAnimator.colorAnimation;
				
				if (particleAlphaAni.changeColor_0) {
					colorAnimation[0].a = colorATime;
				}
				
				if (particleAlphaAni.changeColor_1) {
					colorAnimation[1].a = colorATime;
				}
				
				if (particleAlphaAni.changeColor_2) {
					colorAnimation[2].a = colorATime;
				}
				
				if (particleAlphaAni.changeColor_3) {
					colorAnimation[3].a = colorATime;
				}

				if (particleAlphaAni.changeColor_4) {
					colorAnimation[4].a = colorATime;
				}
				
				cloneAnimator.colorAnimation = colorAnimation;
				
			}

		} else {
			// Only this component is removed; spawned clones stay.
			Destroy (this);
		}
	}
}

[System.Serializable]
public class SCALELENGTHANI
{
	public bool useScaleLengthAni;
	
	public float lengthScalemin = 2.0f;
	public float lengthScalemax = 5.0f;
	
	public float scaleSpeed = 1.0f;
}

/// <summary>
/// Each changeColor flag selects one of five colorAnimation entries, indexes 0 to 4, whose alpha is
/// animated.
/// </summary>
[System.Serializable]
public class PARTICLEALPHAANI
{
	public bool useParticleAlpha;
	public float speed = 1.0f;

	public bool changeColor_0 = false;
	public bool changeColor_1 = true;
	public bool changeColor_2 = true;
	public bool changeColor_3 = true;
	public bool changeColor_4 = false;
	
}
