/*
 * Plays texture effects on this object's material in timed bursts. After firstinterval seconds it
 * plays for duration seconds, then repeats every interval plus duration seconds, playNum times, or
 * forever when playNum is negative. While playing, each frame can swap whole textures, step
 * through a grid atlas, scroll the UV offset, wobble the UV scale, cycle colors and ping-pong
 * alpha, in that order. Later stages overwrite the shared offset and scale fields. The
 * serializable classes above hold each effect's settings.
 */
using UnityEngine;
using App;
[System.Serializable]
public class SEQUENCE
{
	public bool useFrameSequentialAni = false;
	public Texture[] frames;
	public int fps = 10;
}

[System.Serializable]
public class SINGLESEQUENCE
{
	public bool useSingleSequence = false;
	public int line = 5;
	public int rows = 2;
	public int fps = 10;
}
[System.Serializable]
public class UVANI
{
	public bool useXAnimation = false;
	public bool useYAnimation = false;
	public float xScrollSpeed = 0.5f;
	public float yScrollSpeed = 0.5f;
}

[AddComponentMenu("SelneNo/Texture Animater")]
public class tp_TextureAnimator : MonoBehaviour {

	public int playNum = 5;
	public SEQUENCE frameSequentialAnimation;
	public SINGLESEQUENCE singleSequenceAnimation;
	
	public UVANI uvOffsetAnimation;
	public UVANI uvScaleAnimation;
	public float firstinterval = 5f;
	public float interval = 2f;
	public float duration = 1f;
	
	public Alignment shaderColorType;
	
	public COLORCHANGER colorChanger;
	public ALPHACHANGER alphaChanger;

	private float scaleX;
	private float scaleY;
	private float offsetX;
	private float offsetY;
	
	private float _startTime, IndexY , oldIndexX;
	//判断是否触发特效间的时间闭合
	private float  MainloopTime ,DestroyTime;
	private Transform CloneTransform;
	
	private bool playing = false;
	private bool HoldFire = true;
	private bool Destroyfoo = true;
	private Color mainColor;
	private float t;
	private float t1;
	private float localTime;
	private int colorIndex = 1;
	private bool playContinue = false;
	private bool playLast = false;

	
	private void Start () {
		if(singleSequenceAnimation.useSingleSequence){
			scaleX = 1.0f / singleSequenceAnimation.line;
			scaleY = 1.0f / singleSequenceAnimation.rows;
			
			renderer.material.mainTextureScale = new Vector2(scaleX, scaleY);
			IndexY = 1.0f;
			oldIndexX = 0.0f;
			_startTime = Time.time; 
		}
		scaleX = renderer.material.mainTextureScale.x;
		scaleY = renderer.material.mainTextureScale.y;
		
		// With the defaults the cycle is 2 + 1 = 3 s, the first start comes after 5 s, and the
		// first stop comes at 5 + 1 = 6 s.
		MainloopTime = interval + duration;
		interval = firstinterval;
		DestroyTime = interval+duration;
		
		// When firstinterval equals interval, both countdowns start equal, and stops no longer
		// switch playing off once it has started.
		if(MainloopTime == DestroyTime)
		{
			playLast = true;
		}
		// Color cycling blends between two entries, so fewer than two colors turns it off.
		if(colorChanger.colors.Length < 2)
		{
			colorChanger.useColorChanger = false;
		}
		// Alpha limits are entered on a 0 to 255 scale and converted once to 0 to 1 here.
		alphaChanger.alphaMin = alphaChanger.alphaMin /255;
		alphaChanger.alphaMax = alphaChanger.alphaMax /255;
		localTime = 0.0f;
		if(playNum < 0){
			playContinue = true;
		}
	}
	   
	void Update (){
		localTime += Time.deltaTime;

		// Refilling playNum every frame keeps it from ever reaching zero; the stop branch below is
		// also skipped in this mode.
		if(playContinue){
			playNum = 999;
		}
	 if(playNum > 0){
		if(interval >= 0f){
			interval -= Time.deltaTime;
			HoldFire = true;
		}	
		// HoldFire lets each expiry of the countdown trigger only once. The current material
		// offset is captured so scrolling resumes from where it is, and the countdown restarts at
		// the full cycle length.
		if(interval <= 0f && HoldFire)
		{
			playing = true;
			if(uvOffsetAnimation.useXAnimation)
				offsetX =  renderer.material.mainTextureOffset.x;
			if(uvOffsetAnimation.useYAnimation)
				offsetY =  renderer.material.mainTextureOffset.y;
			interval = MainloopTime;
			HoldFire = false;
		}

		if(DestroyTime >= 0f){
			DestroyTime -= Time.deltaTime;
			Destroyfoo = true;
		}

		// The stop countdown starts at firstinterval plus duration and then restarts at the cycle
		// length, so it ends duration seconds after each start; each stop uses up one of playNum.
		if(DestroyTime <= 0f && Destroyfoo && !playContinue)
		{
			if(!playLast)playing = false;
			
			DestroyTime = MainloopTime;
			Destroyfoo = false;
			playNum --;
		}
	 }else{
		playing = false;
	 }
	 	
	 if(!playing) return;

	if(frameSequentialAnimation.useFrameSequentialAni){
		// Uses absolute Time.time, so the frame does not restart with each burst; e.g. fps 10 with
		// 4 frames at 1.25 s gives 12.5 % 4 = 0.5, which is frame 0.
		int frame = (int)(Time.time * frameSequentialAnimation.fps % frameSequentialAnimation.frames.Length);
		renderer.material.mainTexture =frameSequentialAnimation.frames[frame];
	}
	
		if(singleSequenceAnimation.useSingleSequence){
			float time = Time.time - _startTime;
			// This local shadows the interval field and counts whole frames since Start.
			int interval = (int)(time * singleSequenceAnimation.fps );
			// With a single column only the row index advances, wrapping at rows.
			if(singleSequenceAnimation.line == 1){
				IndexY = (int)(time * singleSequenceAnimation.fps )+ 1;
				IndexY %= singleSequenceAnimation.rows;
				offsetY = - scaleY * (IndexY);
				offsetX = 1.0f;
			}else{
				interval %= singleSequenceAnimation.line;
				if(oldIndexX > interval){
					IndexY += 1;
					IndexY %= singleSequenceAnimation.rows;
				}
				// Rows are reached with negative vertical offsets, e.g. rows 2 and IndexY 1 give
				// -0.5.
				offsetY = -scaleY * IndexY;
				offsetX = scaleX * interval;
				oldIndexX = interval;
			}
		
			renderer.material.SetTextureOffset("_MainTex", new Vector3(offsetX, offsetY));
		}
		
		if(uvOffsetAnimation.useXAnimation){
			offsetX += Time.deltaTime * uvOffsetAnimation.xScrollSpeed;
			// The remainder keeps the offset within one texture width while keeping its sign.
			offsetX %= 1.0f;
		}
		if(uvOffsetAnimation.useYAnimation){
			offsetY += Time.deltaTime * uvOffsetAnimation.yScrollSpeed;
			offsetY %= 1.0f;
		}
		if(uvOffsetAnimation.useXAnimation || uvOffsetAnimation.useYAnimation){
			Material prMaterial = renderer.material;
			prMaterial.mainTextureOffset = new Vector2 (offsetX, offsetY);
		}
		
		if(uvScaleAnimation.useXAnimation){
			scaleX = Mathf.Cos(Time.time * uvScaleAnimation.xScrollSpeed);
			// Keeps the scaled texture centered, e.g. a scale of 0.6 gives an offset of 0.2.
			offsetX = (1.0f - scaleX) / 2;
		}
		if(uvScaleAnimation.useYAnimation){
			scaleY = Mathf.Cos(Time.time * uvScaleAnimation.yScrollSpeed);
			offsetY = (1.0f - scaleY) / 2;
		}
		if(uvScaleAnimation.useXAnimation || uvScaleAnimation.useYAnimation){
			renderer.material.mainTextureScale = new Vector2(scaleX, scaleY);
			renderer.material.mainTextureOffset = new Vector2(offsetX, offsetY);
		}
		
		
		if(colorChanger.useColorChanger)
		{
			// In smooth mode t ramps from 0 to 1 over each period of 1 / colorSpeed seconds. The
			// other branch divides by colorSpeed instead, so with colorSpeed 2, t only climbs to
			// 0.25.
			if(colorChanger.smooth)
				t = Mathf.Repeat(localTime, 1f / colorChanger.colorSpeed) / (1f / colorChanger.colorSpeed);
			else
				t = Mathf.Repeat(localTime, 1f / colorChanger.colorSpeed) / colorChanger.colorSpeed;	
			// A drop in t means the ramp wrapped, so the pair of colors being blended moves on by
			// one.
			if(t<t1)
				colorIndex = (colorIndex+=1) % colorChanger.colors.Length;
			int i = colorIndex;
			int j = (i + 1) % colorChanger.colors.Length;
			if(shaderColorType == Alignment.Right){
				mainColor = Color.Lerp(colorChanger.colors[i], colorChanger.colors[j], t);
				renderer.material.SetColor("_TintColor", mainColor);
			}else if(shaderColorType == Alignment.Center){
				renderer.material.color = Color.Lerp(colorChanger.colors[i], colorChanger.colors[j], t);
			}
			
			t1 = t;
		}
		
		if(alphaChanger.useAlphaChanger && shaderColorType == Alignment.Right){
			mainColor = renderer.material.GetColor("_TintColor");
			// PingPong sweeps from 0 to alphaMax minus alphaMin and back; adding alphaMin keeps
			// alpha between the two limits. Only the tint color path gets this alpha.
			mainColor.a = Mathf.PingPong(localTime*alphaChanger.alphaSpeed, alphaChanger.alphaMax - alphaChanger.alphaMin) + alphaChanger.alphaMin;
			renderer.material.SetColor("_TintColor", mainColor);
		}
	}
}
