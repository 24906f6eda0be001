/*
 * Maps chart positions onto the note panel and eases the scroll speed. Awake finds the JudgeLine
 * and PanelUp children and exposes this panel as Instance. Start waits until HitCurve has loaded,
 * then takes its clock, applies the speed, and creates a section line spawner if a SectionLine
 * child exists. Each frame, RealSpeed moves toward speed and section lines are spawned. The static
 * position and grading helpers serve the spawners, the markers and JudgeCounter.
 */
using System.Collections;
using UnityEngine;
using App;
using Inventory;

class MBVosPanel : MonoBehaviour
{
    static float _realSpeed;

    static Transform _judgeLine;
    static Transform _panelUp;
    public float speed = 1;

    static float _deltaSpeed;

    SectionLineSpawner _sectionLineObjectCreator;


    public static MBVosPanel Instance { private set; get; }

    public delegate void SpeedValueHandler(float speed);
    public delegate void SpeedChangedHandler();

    public static event SpeedChangedHandler OnSpeedChanged;


    public static GameClock Music { private set; get; }

    public static float SpeedRatio { private set; get; }



    public static float RealSpeed
    {
        get { return _realSpeed; }
        set
        {
            _realSpeed = value;

            // SpeedRatio scales chart-position gaps into panel units. It reads Music, so RealSpeed
            // must not be set before _Init assigns it. Example: a value of 1 with PlayTime 400
            // gives 0.5.
            SpeedRatio = value * 200f / Music.PlayTime;

            if (null != OnSpeedChanged)
            {
                OnSpeedChanged();
            }
        }
    }
    void Awake()
    {
        Instance = this;

        foreach (Transform child in transform)
        {
            // Only direct children are matched, by exact name; TryGetVisiblePosition needs both of
            // them once Music is set.
            switch (child.name)
            {
                case "JudgeLine":
                    _judgeLine = child;
                    break;
                case "PanelUp":
                    _panelUp = child;
                    break;
            }
        }
    }

    /// <summary>
    /// Because it returns IEnumerator, Unity runs Start as a coroutine that yields one frame at a
    /// time until loading finishes.
    /// </summary>
    IEnumerator Start()
    {
        HitCurve musicManager = HitCurve.GetInstance();

        while (!musicManager.IsLoaded())
        {
            yield return null;
        }
        _Init();
    }

    void OnDestroy()
    {
        HitCurve.GetInstance().Stop(Speed.Slow);
        Instance = null;
    }

    void _Init()
    {
        // The panel follows the song's clock; RealSpeed and the visible positions read it.
        Music = HitCurve.GetInstance().GetClock();
        // Starts exactly at the target speed, so there is no easing at load.
        RealSpeed = speed;

        GameObject goLine = ExtendedGameObject.GetChildByName(gameObject, "SectionLine");
        if (null != goLine)
        {
            _sectionLineObjectCreator = new SectionLineSpawner(goLine);
        }

        print(Music);

    }




    void Update()
    {
        _UpdateRealSpeed();


        if (null != _sectionLineObjectCreator)
        {
            _sectionLineObjectCreator.UpdateSectionLines();
        }

    }

    /// <summary>
    /// Example: with speed 2 and RealSpeed 1, the next frames set 1.1, then 1.19, each closing a
    /// tenth of the gap. Once the gap is within 0.01 it snaps to speed. Every assignment fires
    /// OnSpeedChanged.
    /// </summary>
    void _UpdateRealSpeed()
    {
        if (!Mathf.Approximately(speed, RealSpeed))
        {

            float deltaSpeed = speed - RealSpeed;
            if (deltaSpeed > 0.01f || deltaSpeed < -0.01f)
            {
                RealSpeed = RealSpeed + deltaSpeed * 0.1f;
            }
            else
            {
                RealSpeed = speed;
            }
        }


    }

    /// <summary>
    /// Position rises linearly with the gap between beatPos and the clock. Results below the judge
    /// line still count as visible, while a result at or above PanelUp's height, or a missing
    /// clock, gives false and 0. Example: judge line y -200, gap 100 and ratio 0.5 give -150.
    /// </summary>
    public static bool TryGetVisiblePosition(float beatPos, out float visiblePos)
    {
        var music = Music;
        if (music != null)
        {
            visiblePos = _judgeLine.localPosition.y + (beatPos - music.DeltaTime) * SpeedRatio;
            float max = _panelUp.localPosition.y;
            bool result = visiblePos < max;

            if (result)
            {
                return true;
            }
        }
        visiblePos = 0;
        return false;

    }

    /// <summary>
    /// Anything not listed, including Offset.Start, maps to Miss.
    /// </summary>
    public static JudgeType GetJudgeType(Offset gradeJudge)
    {
        switch (gradeJudge)
        {
            case Offset.Eleventh:
                return JudgeType.Perfect;

            case Offset.Fifth:
            case Offset.Seventh:
            case Offset.Ninth:
                return JudgeType.Cool;

            case Offset.Third:
                return JudgeType.Bad;
            default:
                return JudgeType.Miss;
        }
    }

    #region Vos
    /// <summary>
    /// Ranges are tested in order and the first match wins. Example: -0.1 misses the first range
    /// and lands in the second, giving Ninth. 0.12 exceeds the second range's upper bound of 0.1
    /// and gives Fifth. A delta outside every range returns Start.
    /// </summary>
    public static Offset GetVosGrade(float deltaBeat)
    {
        if (deltaBeat >= -0.07777778f && deltaBeat <= 0)
        {
            return Offset.Eleventh;
        }

        if (deltaBeat >= -0.14444445f && deltaBeat <= 0.1f)
        {
            return Offset.Ninth;
        }
        if (deltaBeat >= 0 && deltaBeat <= 0)
        {
            return Offset.Seventh;
        }
        if (deltaBeat >= -0.25555557f && deltaBeat <= 0.16666667f)
        {
            return Offset.Fifth;
        }
        if (deltaBeat >= -0.3f && deltaBeat <= 0)
        {
            return Offset.Third;
        }
        return Offset.Start;
    }
    #endregion
}
