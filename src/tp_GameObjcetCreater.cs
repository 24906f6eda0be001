/*
 * Spawns repeated bursts of short-lived clones of createGameObject, parented to this object. A
 * cycle timer opens each burst window, a seed timer spawns clones and destroys the latest one
 * within the window, and DestroyTime closes the window and counts it off. When CreateNum reaches
 * zero, either the whole GameObject or only this component is destroyed.
 */
using UnityEngine;

//生成物体
public class tp_GameObjcetCreater : MonoBehaviour {

    public GameObject createGameObject;
    public bool autoDestoryParent = false;
    private GameObject clone;//克隆对象
    public int CreateNum = 5;//生成次数
    public float firstinterval = 5.0f; //间隔时间
    public float interval = 2.0f; //间隔时间
    public float duration = 1.0f; //生生命周期
    private float MainloopTime;//生成周期

    private float DestroyTime; //销毁时间

    public float seedInterval = 0.2f;//烟火效果专用 间隔时间
    public float seedDuration = 0.2f;//烟火效果专用 周期时间
    private float seedIntervalTime;
    private float seedDestroyTime;
    private float seedLoopTime;

    private bool HoldFire = false; //开火标记

    private Transform cloneTransform;  //克隆体Transform
    private float startTime;//大Timer起始时间
    // Use this for initialization
    void Start () {
        if (firstinterval < 0.5f)
            firstinterval = 0.50f;

        // MainloopTime must be computed before interval is overwritten with firstinterval. With
        // the defaults, the period is 2 + 1 = 3 seconds: the first burst opens at 5 s and closes
        // at 6 s, then bursts repeat every 3 s.
        MainloopTime = interval + duration;
        interval = firstinterval;
        DestroyTime = interval + duration;

        seedIntervalTime = seedInterval;
        seedLoopTime = seedInterval + seedDuration;

        //初始化计算当前时间
        startTime = Time.time;
    }
    
	// Update is called once per frame
	void Update () {
	    if (CreateNum > 0) {
            //计时器工作
            if (interval >= 0) {
                interval = interval - Time.deltaTime;
            }

            if (interval <=0) {
                interval = MainloopTime;
                HoldFire = true;

                //初始化为0触发第一次
                seedIntervalTime = -1;
                seedDestroyTime = seedDuration;
            }

            if (HoldFire) {
                if (seedIntervalTime >= 0) {
                    seedIntervalTime = seedIntervalTime - Time.deltaTime;
                }

                // The default seed loop is 0.4 s, so during a burst clones spawn at 0, 0.4 and 0.8
                // s, and each is destroyed about 0.2 s later.
                if (seedIntervalTime <= 0) {
                    clone = Instantiate(createGameObject, transform.position, transform.rotation) as GameObject;
                    cloneTransform = clone.GetComponent<Transform>();
                    cloneTransform.parent = GetComponent<Transform>();
                    seedIntervalTime = seedLoopTime;
                }

                if (seedDestroyTime >= 0)
                {
                    seedDestroyTime = seedDestroyTime - Time.deltaTime;
                }

                if (seedDestroyTime <= 0)
                {
                    // Only the most recent clone is referenced, so this destroys the last one
                    // spawned.
                    Object.Destroy(clone);
                    seedDestroyTime = seedLoopTime;
                }
            } 
           
            if (DestroyTime >= 0) {
                DestroyTime = DestroyTime - Time.deltaTime;
            }

            // Closing the window stops spawning and decrements CreateNum; the default of 5 gives
            // five bursts.
            if (DestroyTime <= 0) {
                Object.Destroy(clone);
                DestroyTime = MainloopTime;
                HoldFire = false;
                CreateNum--;
            }
        } else {
            if (autoDestoryParent) {
                Object.Destroy(gameObject);
            } else {
                Object.Destroy(this);
            }
        }
	}
}
