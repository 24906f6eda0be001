/*
 * Defines the abstract per-note judge that Mark drives, plus the shared input state that every
 * judge reads. Each frame one of the static poll methods clears or fills buttonDown, buttonUp and
 * swipeFlags, which are indexed like buttonNames. PollButtons reads named Unity buttons and,
 * outside a local session, hands off to PollInput, which replaces those readings with touch
 * quadrants or touch zones. Create maps a NoteKind to a concrete judge and attaches its start and
 * end NoteData. Subclasses report hits through JudgeNote or JudgeHit, which ask StarDanceProcessor
 * for the grade, record it, and can advance the track and dispose the judge. NoteVisual owns the
 * pooled GameObjects that display a note.
 */
using System;
using App;
using App.Avatars;
using UnityEngine;
using StarType = Metadata.DynamicNoteGroup;

namespace Inventory
{
    public abstract class NoteJudge : IDisposable
    {
        /// <summary>
        /// Set true on the frame a button is pressed. It is indexed like buttonNames, so its 11
        /// slots match the name table's length.
        /// </summary>
        protected static bool[] buttonDown = new bool[11];

        /// <summary>
        /// Same as buttonDown, for releases.
        /// </summary>
        protected static bool[] buttonUp = new bool[11];

        protected static bool[] buttonHeld = new bool[11];

        /// <summary>
        /// Vertical swipes: 0 is left half upward, 1 left half downward, 2 right half upward and 3
        /// right half downward. Upward means a positive y change, because Unity screen y grows
        /// toward the top.
        /// </summary>
        protected static bool[] swipeFlags = new bool[4];

        /// <summary>
        /// Where the last began touch in each half started, with 0 for the left half and 1 for the
        /// right; read when a touch ends to measure the swipe.
        /// </summary>
        protected static Vector2[] touchStart = new Vector2[2];

        private static readonly string[] buttonNames;

        private Mark mark;

        private NoteData noteData;

        private NoteData endData;

        private int judgeCount;

        private int judgeWindow;

        public Mark GetMark()
        {
            return this.mark;
        }

        private void SetMark(Mark A_0)
        {
            this.mark = A_0;
        }

        public NoteData GetNoteData()
        {
            return this.noteData;
        }

        private void SetNoteData(NoteData A_0)
        {
            this.noteData = A_0;
        }

        public NoteData GetEndData()
        {
            return this.endData;
        }

        private void SetEndData(NoteData A_0)
        {
            this.endData = A_0;
        }

        public int GetJudgeCount()
        {
            return this.judgeCount;
        }

        protected void SetJudgeCount(int A_0)
        {
            this.judgeCount = A_0;
        }

        public int GetJudgeWindow()
        {
            return this.judgeWindow;
        }

        protected void SetJudgeWindow(int A_0)
        {
            this.judgeWindow = A_0;
        }

        /// <summary>
        /// True only when auto play is on and the clock has reached the mark's chart position;
        /// otherwise false, whatever the input.
        /// </summary>
        public bool CanJudge()
        {
            return AutoPlayRules.IsAutoPlayOn() && GameClock.GetInstance().DeltaTime >= ((ChartMark)this.GetMark()).GetPosition();
        }

        /// <summary>
        /// Returns null for a null mark or for a kind with no case, and NoteData is set only on a
        /// created judge. Tap gives MarkStarHitOnce, Hold gives MarkHitTwice, Flick gives
        /// MarkStarHitLong and Slide gives MarkStarHitSlip.
        /// </summary>
        public static NoteJudge Create(NoteKind A_0, Mark A_1, NoteData A_2, NoteData A_3)
        {
            if (A_1 == null)
            {
                return null;
            }
            NoteJudge result = null;
            switch (A_0)
            {
                case NoteKind.Tap:
                    result = new MarkStarHitOnce(A_1);
                    break;

                case NoteKind.Hold:
                    result = new MarkHitTwice(A_1);
                    break;

                case NoteKind.Flick:
                    result = new MarkStarHitLong(A_1);
                    break;

                case NoteKind.Slide:
                    result = new MarkStarHitSlip(A_1);
                    break;
            }
            if (result != null)
            {
                result.SetNoteData(A_2);
                result.SetEndData(A_3);
            }
            return result;
        }

        /// <summary>
        /// Reads press and release for each named Unity input button; the empty-name slots 0 and 5
        /// keep their previous values. In a local session those readings stand. Otherwise PollInput
        /// clears them and refills them from touches.
        /// </summary>
        public static void PollButtons(bool A_0, bool A_1)
        {
            for (int i = 0; i < NoteJudge.buttonNames.Length; i++)
            {
                string text = NoteJudge.buttonNames[i];
                if (string.IsNullOrEmpty(text) == false)
                {
                    NoteJudge.buttonDown[i] = Input.GetButtonDown(text);
                    NoteJudge.buttonUp[i] = Input.GetButtonUp(text);
                }
            }
            if (ChartSession.GetInstance().IsLocal())
            {
                return;
            }
            NoteJudge.PollInput(A_0, A_1);
        }

        /// <summary>
        /// Clears every press, release and swipe flag before refilling them, so a flag lasts only
        /// the frame it was set. Touch mode uses screen quadrants; otherwise the six fixed zones
        /// are used.
        /// </summary>
        public static void PollInput(bool A_0, bool A_1)
        {
            for (int i = 0; i < NoteJudge.buttonNames.Length; i++)
            {
                NoteJudge.buttonDown[i] = false;
                NoteJudge.buttonUp[i] = false;
            }
            for (int j = 0; j < NoteJudge.swipeFlags.Length; j++)
            {
                NoteJudge.swipeFlags[j] = false;
            }
            if (GameOptions.GetInstance().GetIsTouchMode())
            {
                NoteJudge.PollTouches(A_0, A_1);
                return;
            }
            NoteJudge.PollTouchZones(A_0, A_1);
        }

        /// <summary>
        /// Maps each touch to a screen quadrant: the left half gives 1 below mid-height and 7
        /// above, and the right half gives 3 and 9. A true A_0 or A_1 leaves the left or right half
        /// unmapped. Such touches, and a touch exactly on the vertical center line, fall to slot 0.
        /// </summary>
        public static void PollTouches(bool A_0, bool A_1)
        {
            float num = (float)Screen.width;
            float num2 = (float)Screen.height;
            float num3 = num * 0.5f;
            float num4 = num2 * 0.5f;
            foreach (Touch touch in Input.touches)
            {
                int num5 = 0;
                if (A_0 == false && touch.position.x < num3)
                {
                    if (touch.position.y < num4)
                    {
                        num5 = 1;
                    }
                    else
                    {
                        num5 = 7;
                    }
                }
                if (A_1 == false && touch.position.x > num3)
                {
                    if (touch.position.y < num4)
                    {
                        num5 = 3;
                    }
                    else
                    {
                        num5 = 9;
                    }
                }
                // Only the Began and Ended phases set flags; moved or stationary touches set none.
                if (touch.phase == TouchPhase.Began)
                {
                    NoteJudge.buttonDown[num5] = true;
                }
                else if (touch.phase == TouchPhase.Ended)
                {
                    NoteJudge.buttonUp[num5] = true;
                }
                // The start is filed under the half where the touch began, but on end the half is
                // chosen by where the touch ended. A touch that crosses the center is therefore
                // compared with the other half's last start.
                if (touch.phase == TouchPhase.Began)
                {
                    if (touch.position.x < num * 0.5f)
                    {
                        NoteJudge.touchStart[0] = touch.position;
                    }
                    else
                    {
                        NoteJudge.touchStart[1] = touch.position;
                    }
                }
                if (touch.phase == TouchPhase.Ended)
                {
                    if (touch.position.x < num * 0.5f)
                    {
                        float num6 = touch.position.y - NoteJudge.touchStart[0].y;
                        // The swipe threshold is a sixteenth of the screen height. At 1080 pixels
                        // num4 is 540 and the threshold is 67.5, so a rise of 100 sets the up flag
                        // and a move of 50 sets neither flag.
                        if (num6 > num4 * 0.125f)
                        {
                            NoteJudge.swipeFlags[0] = true;
                        }
                        else if (num6 < -num4 * 0.125f)
                        {
                            NoteJudge.swipeFlags[1] = true;
                        }
                    }
                    else
                    {
                        float num7 = touch.position.y - NoteJudge.touchStart[1].y;
                        if (num7 > num4 * 0.125f)
                        {
                            NoteJudge.swipeFlags[2] = true;
                        }
                        else if (num7 < -num4 * 0.125f)
                        {
                            NoteJudge.swipeFlags[3] = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps touches to six fixed rectangles: one column a third of the screen wide at each
        /// edge, each split into three rows a quarter of the height tall, starting an eighth of the
        /// height up from the bottom. Example at 1920 by 1080: the columns span 0 to 640 and 1280
        /// to 1920, and the rows span 135 to 405, 405 to 675 and 675 to 945. From bottom to top,
        /// the left rows give 1, 4 and 7 and the right rows give 3, 6 and 9.
        /// </summary>
        public static void PollTouchZones(bool A_0, bool A_1)
        {
            float num = (float)Screen.width;
            float num2 = (float)Screen.height;
            float num3 = num / 6f;
            float num4 = num3 * 2f;
            float num5 = 0.125f * num2;
            float num6 = num5 * 2f;
            float num7 = num6 * 2f;
            float num8 = num - num4;
            Vector2 vector = new Vector2(0f, num5 + num7);
            Vector2 vector2 = new Vector2(0f, num5 + num6);
            Vector2 vector3 = new Vector2(0f, num5);
            Vector2 vector4 = new Vector2(num8, num5 + num7);
            Vector2 vector5 = new Vector2(num8, num5 + num6);
            Vector2 vector6 = new Vector2(num8, num5);
            foreach (Touch touch in Input.touches)
            {
                int num9 = 0;
                // Bounds are strict, so a touch on a zone edge, in the center strip, in the top or
                // bottom eighth, or on a suppressed side lands in slot 0.
                if (A_0 == false)
                {
                    if (vector.x < touch.position.x && touch.position.x < vector.x + num4 && vector.y < touch.position.y && touch.position.y < vector.y + num6)
                    {
                        num9 = 7;
                    }
                    if (vector2.x < touch.position.x && touch.position.x < vector2.x + num4 && vector2.y < touch.position.y && touch.position.y < vector2.y + num6)
                    {
                        num9 = 4;
                    }
                    if (vector3.x < touch.position.x && touch.position.x < vector3.x + num4 && vector3.y < touch.position.y && touch.position.y < vector3.y + num6)
                    {
                        num9 = 1;
                    }
                }
                if (A_1 == false)
                {
                    if (vector4.x < touch.position.x && touch.position.x < vector4.x + num4 && vector4.y < touch.position.y && touch.position.y < vector4.y + num6)
                    {
                        num9 = 9;
                    }
                    if (vector5.x < touch.position.x && touch.position.x < vector5.x + num4 && vector5.y < touch.position.y && touch.position.y < vector5.y + num6)
                    {
                        num9 = 6;
                    }
                    if (vector6.x < touch.position.x && touch.position.x < vector6.x + num4 && vector6.y < touch.position.y && touch.position.y < vector6.y + num6)
                    {
                        num9 = 3;
                    }
                }
                if (touch.phase == TouchPhase.Began)
                {
                    NoteJudge.buttonDown[num9] = true;
                }
                else if (touch.phase == TouchPhase.Ended)
                {
                    NoteJudge.buttonUp[num9] = true;
                }
                if (touch.phase == TouchPhase.Began)
                {
                    if (touch.position.x < num * 0.5f)
                    {
                        NoteJudge.touchStart[0] = touch.position;
                    }
                    else
                    {
                        NoteJudge.touchStart[1] = touch.position;
                    }
                }
                if (touch.phase == TouchPhase.Ended)
                {
                    if (touch.position.x < num * 0.5f)
                    {
                        float num10 = touch.position.y - NoteJudge.touchStart[0].y;
                        // The threshold is half of an eighth of the height, the same sixteenth
                        // that PollTouches uses.
                        if (num10 > num5 * 0.5f)
                        {
                            NoteJudge.swipeFlags[0] = true;
                        }
                        else if (num10 < -num5 * 0.5f)
                        {
                            NoteJudge.swipeFlags[1] = true;
                        }
                    }
                    else
                    {
                        float num11 = touch.position.y - NoteJudge.touchStart[1].y;
                        if (num11 > num5 * 0.5f)
                        {
                            NoteJudge.swipeFlags[2] = true;
                        }
                        else if (num11 < -num5 * 0.5f)
                        {
                            NoteJudge.swipeFlags[3] = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keyboard input: F, D and S fill slots 7, 4 and 1 on the left, J, K and L fill 9, 6 and 3
        /// on the right, and R, C, U and M set swipe flags 0 to 3. All flags are cleared first, as
        /// in PollInput.
        /// </summary>
        public static void PollKeyboard(bool A_0, bool A_1)
        {
            for (int i = 0; i < NoteJudge.buttonNames.Length; i++)
            {
                NoteJudge.buttonDown[i] = false;
                NoteJudge.buttonUp[i] = false;
            }
            for (int j = 0; j < NoteJudge.swipeFlags.Length; j++)
            {
                NoteJudge.swipeFlags[j] = false;
            }
            // Because of the else, a frame that reports both down and up for a key records only
            // the press.
            if (Input.GetKeyDown(KeyCode.F))
            {
                NoteJudge.buttonDown[7] = true;
            }
            else if (Input.GetKeyUp(KeyCode.F))
            {
                NoteJudge.buttonUp[7] = true;
            }
            if (Input.GetKeyDown(KeyCode.D))
            {
                NoteJudge.buttonDown[4] = true;
            }
            else if (Input.GetKeyUp(KeyCode.D))
            {
                NoteJudge.buttonUp[4] = true;
            }
            if (Input.GetKeyDown(KeyCode.S))
            {
                NoteJudge.buttonDown[1] = true;
            }
            else if (Input.GetKeyUp(KeyCode.S))
            {
                NoteJudge.buttonUp[1] = true;
            }
            if (Input.GetKeyDown(KeyCode.J))
            {
                NoteJudge.buttonDown[9] = true;
            }
            else if (Input.GetKeyUp(KeyCode.J))
            {
                NoteJudge.buttonUp[9] = true;
            }
            if (Input.GetKeyDown(KeyCode.K))
            {
                NoteJudge.buttonDown[6] = true;
            }
            else if (Input.GetKeyUp(KeyCode.K))
            {
                NoteJudge.buttonUp[6] = true;
            }
            if (Input.GetKeyDown(KeyCode.L))
            {
                NoteJudge.buttonDown[3] = true;
            }
            else if (Input.GetKeyUp(KeyCode.L))
            {
                NoteJudge.buttonUp[3] = true;
            }
            if (Input.GetKeyDown(KeyCode.R))
            {
                NoteJudge.swipeFlags[0] = true;
            }
            if (Input.GetKeyDown(KeyCode.C))
            {
                NoteJudge.swipeFlags[1] = true;
            }
            if (Input.GetKeyDown(KeyCode.U))
            {
                NoteJudge.swipeFlags[2] = true;
            }
            if (Input.GetKeyDown(KeyCode.M))
            {
                NoteJudge.swipeFlags[3] = true;
            }
        }

        /// <summary>
        /// Grades the input for segment A_0 through StarDanceProcessor and returns that grade. The
        /// grade is stored through SetJudgeType unless a tutorial is showing a cue. When
        /// destroyAfter is set, the mark's group is advanced first and this judge is then disposed.
        /// </summary>
        protected JudgeType JudgeHit(int A_0, JudgeInfo A_1)
        {
            StarDanceProcessor processor = StarDanceProcessor.GetInstance();
            JudgeType result = processor.JudgeInput(A_0, A_1);
            TutorialGuide recorder = ChartSession.GetInstance().GetTutorial();
            if (recorder == null || !recorder.IsShowingCue())
            {
                this.SetJudgeType(result);
            }
            if (A_1.destroyAfter)
            {
                MarkTrack track = ((ChartMark)this.GetMark()).GetGroup() as MarkTrack;
                track.Advance();
                this.Dispose();
            }
            return result;
        }

        /// <summary>
        /// Uses the segment that HitTracker gives for the mark's chart position as the input index.
        /// </summary>
        protected JudgeType JudgeNote(JudgeInfo A_0)
        {
            int index = HitTracker.GetSegmentIndex(((ChartMark)this.GetMark()).GetPosition());
            return this.JudgeHit(index, A_0);
        }

        /// <summary>
        /// Every judge has a non-null mark; Create returns null before reaching this when the mark
        /// is null.
        /// </summary>
        protected NoteJudge(Mark p)
        {
            Logger.Assert(null != p);
            this.SetMark(p);
        }

        public abstract void Update();

        public abstract void Dispose();

        public abstract void ApplySpeed(float p0);

        public abstract Transform GetTransform();

        public abstract void SetTint(TintMode p0);

        public abstract void Pause();

        public abstract void Resume();

        public abstract void Release();

        public abstract void ApplyNoteGroup(Metadata.DynamicNoteGroup p0);

        protected abstract void SetJudgeType(JudgeType p0);

        protected int defaultRange = 40;

        /// <summary>
        /// Slot names are laid out by position: 1 to 3 are the bottom row, 4 and 6 the sides, 7 to
        /// 9 the top row and 10 is Space. Slots 0 and 5 are empty, so PollButtons skips them, and
        /// touch polling uses 0 for a touch outside every zone.
        /// </summary>
        static NoteJudge()
        {
            buttonNames = new string[]{
        string.Empty,
        "StarBottomLeft",
        "StarBottom",
        "StarBottomRight",
        "StarLeft",
        string.Empty,
        "StarRight",
        "StarTopLeft",
        "StarTop",
        "StarTopRight",
        "Space"
    };
        }

        /// <summary>
        /// Display side of a note: a pooled root object with its effect component, plus optional
        /// lifetime and aperture children.
        /// </summary>
        public class NoteVisual
        {
            private GameObject rootObject;

            private GameObject lifeTimeObject;

            private GameObject apertureObject;

            /// <summary>
            /// Lane number used to pick the shown object; Show may override it for slide notes.
            /// </summary>
            public int direction;

            public float fadeAmount;

            public StarType noteGroup;

            private mstarUI_button_effect effect;

            /// <summary>
            /// Does nothing if either argument is null. Builds the root at the processor's anchor
            /// plus the note's offset, adds the lifetime child in touch mode and the aperture child
            /// when the mark has aerations, then sets the tint.
            /// </summary>
            public void Show(NoteData p, Mark v)
            {
                if (p == null || v == null)
                {
                    return;
                }
                StarDanceProcessor processor = StarDanceProcessor.GetInstance();
                Vector3 position = processor.AnchorPosition() + p.GetOffset();
                MBStarResource.StarVariant type = this.ChooseVariant(p, v);
                MBStarResource instance = MBStarResource.Instance;
                this.direction = (int)p.GetLane();
                // In touch mode a slide note's direction is overridden: before any hit, lane h
                // shows as 4, and after a hit, lane c shows as 6. Other lanes keep their own
                // number.
                if (GameOptions.GetInstance().GetIsTouchMode() && v.HasSlideNote())
                {
                    if (v.GetHitCounter() == 0)
                    {
                        if (p.GetLane() == NoteData.NoteLane.h)
                        {
                            this.direction = 4;
                        }
                    }
                    else if (p.GetLane() == NoteData.NoteLane.c)
                    {
                        this.direction = 6;
                    }
                }
                this.SetRootObject(instance.CreateShowObject(type, this.direction, position));
                if (this.GetRootObject() != null)
                {
                    if (GameOptions.GetInstance().GetIsTouchMode())
                    {
                        GameObject gameObject = instance.CreateLifeTimeAeration(((ChartMark)v).IsLong(), v.IsReleased());
                        if (gameObject != null)
                        {
                            // The child is reset to the root's origin and rotation and to unit
                            // scale, so it sits on the root.
                            gameObject.transform.parent = this.GetRootObject().transform;
                            gameObject.transform.localPosition = Vector3.zero;
                            gameObject.transform.localRotation = Quaternion.identity;
                            gameObject.transform.localScale = Vector3.one;
                            this.lifeTimeObject = gameObject;
                        }
                    }
                    if (v.GetAerationCount() > 0)
                    {
                        GameObject gameObject2 = instance.CreateApertureAeration(v.IsReleased());
                        if (gameObject2 != null)
                        {
                            gameObject2.transform.parent = this.GetRootObject().transform;
                            gameObject2.transform.localPosition = Vector3.zero;
                            gameObject2.transform.localRotation = Quaternion.identity;
                            this.apertureObject = gameObject2;
                        }
                    }
                    // Tint priority: auto gives Dark, then focused gives Bright, and anything else
                    // gives Normal.
                    if (v.IsAuto())
                    {
                        this.SetTint(TintMode.Dark);
                        return;
                    }
                    if (v.IsFocused())
                    {
                        this.SetTint(TintMode.Bright);
                        return;
                    }
                    this.SetTint(TintMode.Normal);
                    return;
                }
                else
                {
                    UnityEngine.Debug.LogError("CreateShowObject failed (type=" + type + " dir=" + this.direction + ")");
                    return;
                }
            }

            /// <summary>
            /// In touch mode, released marks get h and others get g. Without touch mode, the zero
            /// note group picks f, b, e or a from the released and long flags; Star or StarGolden
            /// picks d when released and c otherwise; any other group keeps a.
            /// </summary>
            public MBStarResource.StarVariant ChooseVariant(NoteData p, Mark v)
            {
                MBStarResource.StarVariant result = MBStarResource.StarVariant.a;
                if (GameOptions.GetInstance().GetIsTouchMode() && v.IsReleased())
                {
                    result = MBStarResource.StarVariant.h;
                }
                if (GameOptions.GetInstance().GetIsTouchMode() && !v.IsReleased())
                {
                    result = MBStarResource.StarVariant.g;
                }
                if (!GameOptions.GetInstance().GetIsTouchMode())
                {
                    // Compares the group with the enum's zero value.
                    if (0 == this.noteGroup)
                    {
                        if (v.IsReleased())
                        {
                            if (((ChartMark)v).IsLong())
                            {
                                result = MBStarResource.StarVariant.f;
                            }
                            else
                            {
                                result = MBStarResource.StarVariant.b;
                            }
                        }
                        else if (((ChartMark)v).IsLong())
                        {
                            result = MBStarResource.StarVariant.e;
                        }
                        else
                        {
                            result = MBStarResource.StarVariant.a;
                        }
                    }
                    else if (this.noteGroup == StarType.Star || this.noteGroup == StarType.StarGolden)
                    {
                        if (v.IsReleased())
                        {
                            result = MBStarResource.StarVariant.d;
                        }
                        else
                        {
                            result = MBStarResource.StarVariant.c;
                        }
                    }
                }
                return result;
            }

            /// <summary>
            /// Detaches the child before returning it to the pool, then nulls the field so a second
            /// call does nothing.
            /// </summary>
            public void ReleaseLifeTime()
            {
                if (this.lifeTimeObject != null)
                {
                    this.lifeTimeObject.transform.parent = null;
                    this.lifeTimeObject.DestroyByPool();
                    this.lifeTimeObject = null;
                }
            }

            public void ReleaseAperture()
            {
                if (this.apertureObject != null)
                {
                    this.apertureObject.transform.parent = null;
                    this.apertureObject.DestroyByPool();
                    this.apertureObject = null;
                }
            }

            /// <summary>
            /// Sends the TintMode as its integer: Normal is 0, Bright 1 and Dark 2. Without an
            /// effect component this call and the colour setters below do nothing.
            /// </summary>
            public void SetTint(TintMode p)
            {
                if (null != this.effect)
                {
                    this.effect.SetTintColor((int)p);
                }
            }

            public void SetHue(int p)
            {
                if (null != this.effect)
                {
                    this.effect.SetColorHue(p);
                }
            }

            public void SetBrightness(int p)
            {
                if (null != this.effect)
                {
                    this.effect.SetColorBrightness(p);
                }
            }

            public void SetSaturation(int p)
            {
                if (null != this.effect)
                {
                    this.effect.SetColorSaturation(p);
                }
            }

            /// <summary>
            /// The children are released before the root is returned to the pool.
            /// </summary>
            public void Destroy()
            {
                this.ReleaseLifeTime();
                this.ReleaseAperture();
                this.GetRootObject().DestroyByPool();
            }

            public GameObject GetRootObject()
            {
                return this.rootObject;
            }

            /// <summary>
            /// Any previous root is returned to the pool first. The effect component is taken from
            /// the new root, or added when it is missing; a null root leaves no effect.
            /// </summary>
            public void SetRootObject(GameObject p)
            {
                if (null != this.rootObject)
                {
                    this.rootObject.DestroyByPool();
                    this.effect = null;
                }
                this.rootObject = p;
                if (null != this.rootObject)
                {
                    this.effect = this.rootObject.GetComponent<mstarUI_button_effect>();
                    if (null == this.effect)
                    {
                        this.effect = this.rootObject.AddComponent<mstarUI_button_effect>();
                    }
                }
            }

            public void SetLerpFactor(float p)
            {
                if (null != this.effect)
                {
                    this.effect.LerpFactor = p;
                }
            }

            public override string ToString()
            {
                return string.Format("Direction={0}, ShowObject={1}", this.direction.ToString(), this.GetRootObject());
            }
        }

        /// <summary>
        /// Result carrier passed to JudgeHit; destroyAfter makes JudgeHit advance the group and
        /// dispose the judge.
        /// </summary>
        public struct JudgeInfo
        {
            public JudgeInfo(float timing, Grade grade, bool destroyAfter, Mark mark, NoteVisual visual)
            {
                this.mark = mark;
                this.timing = timing;
                this.grade = grade;
                this.visual = visual;
                this.destroyAfter = destroyAfter;
            }

            public float timing;

            public Grade grade;

            public bool destroyAfter;

            public Mark mark;

            public NoteVisual visual;
        }

        public enum NoteKind
        {
            Tap,

            Hold,

            Flick,

            Slide
        }

        public enum SlotKind
        {
            First,

            Second,

            Third,

            Fourth,

            Fifth
        }

        public enum Grade
        {
            Perfect,

            Great,

            Good,

            Miss
        }

        public enum TintMode
        {
            Normal,

            Bright,

            Dark
        }
    }
}
