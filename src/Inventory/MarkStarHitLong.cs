/*
 * Judges a hold note in two stages. A press inside the head window starts the hold and scores the
 * head; a release, or autoplay reaching the end position, scores the tail. Update sets a window of
 * one beat past the head, and StartHold extends it by the mark length so the hold can run to its
 * end. The holding flag carries state between frames, and MissHold scores whichever stages are
 * still open. Pause places the visual: the CanJudge declared here only positions it, while judging
 * still calls the base CanJudge.
 */
using System;
using UnityEngine;
using App;

namespace Inventory
{
    internal class MarkStarHitLong : NoteJudge
    {
        /// <summary>
        /// True between the start cue and the end cue in a local session, so each cue is shown once
        /// per hold.
        /// </summary>
        private bool guideShown = false;
        private bool holding = false;
        private NoteVisual visual = new NoteVisual();
        private GameObject connection = null;
        private Action updateAction = null;

        public MarkStarHitLong(Mark p)
            : base(p)
        {
            // defaultRange shifts the clock in GuideUpdate; at -100 the start cue waits until the
            // clock is more than 100 ticks past the judge count.
            defaultRange = -100;
        }

        public override void Update()
        {
            StarDanceProcessor instance = StarDanceProcessor.GetInstance();

            int judgeStartTime = ((ChartMark)base.GetMark()).GetPosition();

            base.SetJudgeCount(judgeStartTime + instance.LeftLimit());
            // The initial window is one beat past the head rather than the mark length. Example:
            // position 960, TicksPerBeat 480 and RightLimit 60 give a window end of 1500.
            this.SetJudgeWindow(judgeStartTime + ChartGrid.TicksPerBeat() + instance.RightLimit());

            guideShown = false;

            if (ChartSession.GetInstance().IsLocal())
            {
                updateAction = GuideUpdate;
            }
            else
            {
                updateAction = PlayUpdate;
            }
        }

        public override void ApplySpeed(float p)
        {
            visual.SetLerpFactor(p);

            if (base.GetMark().IsFocused())
            {
                if (updateAction != null)
                {
                    updateAction();
                }
            }
        }


        private void PlayUpdate()
        {
            GameClock instance = GameClock.GetInstance();
            int num = instance.DeltaTime;
            // Once the clock is past the window, the hold is missed whether or not it started;
            // MissHold decides which stages still need a miss.
            if (num > base.GetJudgeWindow())
            {
                MissHold();
            }
            else
            {
                if (!base.GetMark().IsAuto())
                {
                    if (!holding)
                    {
                        // A hold only starts at or after the judge count. base.CanJudge is the
                        // inherited check, not the positioning method declared below.
                        if (num >= base.GetJudgeCount() && (NoteJudge.buttonDown[visual.direction] || base.CanJudge()))
                        {
                            StartHold();
                        }
                    }
                    else if (NoteJudge.buttonUp[visual.direction] || (AutoPlayRules.IsAutoPlayOn() && num >= ((ChartMark)base.GetMark()).GetEndPosition()))
                    {
                        // Reached only while holding: a button release, or under autoplay the
                        // clock reaching the end position, closes the hold.
                        EndHold();
                    }
                }
            }
            return;
        }

        private void GuideUpdate()
        {
            GameClock instance = GameClock.GetInstance();
            int num = instance.DeltaTime;

            if (ChartSession.GetInstance().IsLocal())
            {
                // The start cue fires once while the shifted clock lies strictly between the judge
                // count and the end position. The end cue follows at the end position and re-arms
                // the start cue.
                if (!guideShown && num + defaultRange < ((ChartMark)base.GetMark()).GetEndPosition() && num + defaultRange > base.GetJudgeCount())
                {
                    guideShown = true;
                    ChartSession.GetInstance().GetTutorial().ShowCue(Data.TutorialCues.ScoreEvent.b, (int)base.GetNoteData().GetLane());
                }
                else if (guideShown && num >= ((ChartMark)base.GetMark()).GetEndPosition())
                {
                    ChartSession.GetInstance().GetTutorial().ShowCue(Data.TutorialCues.ScoreEvent.c, (int)base.GetNoteData().GetLane());
                    guideShown = false;                    
                }
            }
            
            // The judging below matches PlayUpdate, so the tutorial path scores notes the same
            // way.
            if (num > base.GetJudgeWindow())
            {
                MissHold();
            }
            else
            {
                if (!base.GetMark().IsAuto())
                {
                    if (!holding)
                    {
                        if (num >= base.GetJudgeCount() && (NoteJudge.buttonDown[visual.direction] || base.CanJudge()))
                        {
                            StartHold();
                        }
                    }
                    else if (NoteJudge.buttonUp[visual.direction] || (AutoPlayRules.IsAutoPlayOn() && num >= ((ChartMark)base.GetMark()).GetEndPosition()))
                    {
                        EndHold();
                    }
                }
            }
            return;
        }

        private void StartHold()
        {
            if (!holding)
            {
                // In a local session the game's time scale is forced back to normal speed when the
                // hold starts.
                if (ChartSession.GetInstance().IsLocal())
                {
                    App.Avatars.Logger.Info("Time.timeScale = 1");
                    Time.timeScale = 1f;
                }

                holding = true;

                // Extends the window by the hold length, for example 1500 plus a length of 1920
                // gives 3420, so the tail is not missed while the hold is still valid.
                this.SetJudgeWindow(base.GetJudgeWindow() + base.GetMark().GetLength());

                HitCurve instance = HitCurve.GetInstance();
                float p = instance.GetRelativePos(((ChartMark)base.GetMark()).GetPosition());

                // The head is scored Good at the head position with the flag false; the tail is
                // scored later, in EndHold or MissHold.
                base.JudgeNote(new JudgeInfo(p, Grade.Good, false, base.GetMark(), visual));
                // The down flag is consumed so it cannot start another judge.
                NoteJudge.buttonDown[visual.direction] = false;

                MBStarResource instance2 = MBStarResource.Instance;
                instance2.PlayHitLongClip(base.GetMark());

                // Touch and desktop layouts use different components, and either may be absent, so
                // each is null-checked.
                if (GameOptions.GetInstance().GetIsTouchMode())
                {
                    MBAutoTranslateLongTouchNote component = visual.GetRootObject().GetComponent<MBAutoTranslateLongTouchNote>();
                    if (component != null)
                    {
                        component.ActiveGFX(true);
                    }

                }
                else
                {
                    MBLongNote component2 = visual.GetRootObject().GetComponent<MBLongNote>();
                    if (component2 != null)
                    {
                        component2.ActiveGFX(true);
                    }
                }


            }
            return;
        }

        private void EndHold()
        {
            if (holding)
            {
                holding = false;
                NoteJudge.buttonUp[visual.direction] = false;
                HitCurve instance = HitCurve.GetInstance();
                // The tail timing is half the relative position at the end position, and the
                // segment index of the end position is passed with it to JudgeHit.
                float p = 0.5f * instance.GetRelativePos(((ChartMark)base.GetMark()).GetEndPosition());

                int judegeTiming = HitTracker.GetSegmentIndex(((ChartMark)base.GetMark()).GetEndPosition());

                this.JudgeHit(judegeTiming, new JudgeInfo(p, Grade.Great, true, base.GetMark(), visual));

                MBStarResource instance2 = MBStarResource.Instance;
                instance2.CreateHitLongGfx(base.GetMark(), visual);
                instance2.PlayHitOnceClip(base.GetMark());

                // Turns off the MBLongNote effect if that component is present.
                MBLongNote component = visual.GetRootObject().GetComponent<MBLongNote>();
                if (component != null)
                {
                    component.ActiveGFX(false);
                }
            }
            return;
        }

        private void MissHold()
        {
            float max = float.MaxValue;

            // Without a started hold the head was never scored, so it gets its own miss before the
            // tail.
            if (!holding)
            {
                base.JudgeNote(new JudgeInfo(max, Grade.Miss, false, base.GetMark(), visual));
            }

            int judegeTiming = HitTracker.GetSegmentIndex(((ChartMark)base.GetMark()).GetEndPosition());
            this.JudgeHit(judegeTiming, new JudgeInfo(max, Grade.Miss, true, base.GetMark(), visual));

            // holding is cleared so the hold state starts fresh.
            holding = false;
        }

        public override void Dispose()
        {
            base.GetMark().Release();
            visual.Destroy();
        }

        public override Transform GetTransform()
        {
            if (visual.GetRootObject() != null)
            {
                return visual.GetRootObject().transform;
            }
            return null;
        }

        public override void SetTint(TintMode p)
        {
            visual.SetTint(p);
        }

        public override void Pause()
        {
            visual.Show(base.GetNoteData(), base.GetMark());

            if ((visual.GetRootObject() == null))
            {
                return;
            }

            // Touch mode keeps the current position, while desktop mode moves the note along a
            // computed lane.
            if (GameOptions.GetInstance().GetIsTouchMode())
            {
                MoveAlongTouchLane();
            }
            else
            {
                CanJudge();
            }
        }

        public new void CanJudge()
        {

            float width = Screen.width;
            float height = Screen.height;

            // The layout scales with the screen. For 1200x800 this gives laneStartX 200, rowHeight
            // 200, laneX_cr 400, a left start of 480, a right start of 720 and a right end of
            // 1000.
            float laneStartX = width/6;
            float unitHeight = height * 0.125f;

            float rowHeight = unitHeight + unitHeight;
            float laneX_cr = rowHeight + rowHeight;
            float leftStartX = width * 0.4f;
            float rightStartX = width * 0.6f;

            float leftEndX = laneStartX;
            float rightEndX = width - laneStartX;

            Vector3 fromPos = visual.GetRootObject().transform.position;
            Vector3 toPos = Vector3.zero;

            bool isUse = false;

            // Lanes g, e and b run leftward from 40% of the width, and i, f and d run rightward
            // from 60%, at heights of 3/4, 1/2 and 1/4 of the screen. Any other lane leaves the
            // note where it is.
            switch (base.GetNoteData().GetLane())
            {
                case NoteData.NoteLane.g:
                    fromPos = new Vector3(leftStartX, laneX_cr + rowHeight, 0f);
                    toPos = new Vector3(leftEndX, laneX_cr + rowHeight, 0f);
                    isUse = true;
                    break;
                case NoteData.NoteLane.e:
                    fromPos = new Vector3(leftStartX, laneX_cr, 0f);
                    toPos = new Vector3(leftEndX, laneX_cr, 0f);
                    isUse = true;
                    break;
                case NoteData.NoteLane.b:
                    fromPos = new Vector3(leftStartX, rowHeight, 0f);
                    toPos = new Vector3(leftEndX, rowHeight, 0f);
                    isUse = true;
                    break;
                case NoteData.NoteLane.i:
                    fromPos = new Vector3(rightStartX, laneX_cr + rowHeight, 0f);
                    toPos = new Vector3(rightEndX, laneX_cr + rowHeight, 0f);
                    isUse = true;
                    break;
                case NoteData.NoteLane.f:
                    fromPos = new Vector3(rightStartX, laneX_cr, 0f);
                    toPos = new Vector3(rightEndX, laneX_cr, 0f);
                    isUse = true;
                    break;
                case NoteData.NoteLane.d:
                    fromPos = new Vector3(rightStartX, rowHeight, 0f);
                    toPos = new Vector3(rightEndX, rowHeight, 0f);
                    isUse = true;
                    break;
                default:
                    isUse = false;
                    break;
            }

            if (isUse)
            {
                GameClock instance = GameClock.GetInstance();
                // The start time is the seconds until the head, and the end time is the hold
                // length in seconds between the head and end positions.
                float durationStartTime = instance.BeatsToSeconds(((ChartMark)base.GetMark()).GetPosition() - instance.DeltaTime);
                float durationEndTime = instance.BeatsToSeconds(((ChartMark)base.GetMark()).GetEndPosition() - ((ChartMark)base.GetMark()).GetPosition());

                MBAutoTranslateLongNote translate = visual.GetRootObject().GetComponent<MBAutoTranslateLongNote>();
                if (translate == null)
                {
                    translate = visual.GetRootObject().AddComponent<MBAutoTranslateLongNote>();
                }

                translate.MoveTo(fromPos,toPos,durationStartTime,durationEndTime);
            }
        }

        public void MoveAlongTouchLane()
        {
            Vector3 position = visual.GetRootObject().transform.position;

            GameClock instance = GameClock.GetInstance();
            // Same two durations as the desktop path, but the note starts from its current
            // position.
            float durationStartTime = instance.BeatsToSeconds(((ChartMark)base.GetMark()).GetPosition() - instance.DeltaTime);
            float durationEndTime = instance.BeatsToSeconds(((ChartMark)base.GetMark()).GetEndPosition() - ((ChartMark)base.GetMark()).GetPosition());
            MBAutoTranslateLongTouchNote component = visual.GetRootObject().GetComponent<MBAutoTranslateLongTouchNote>();
            if (component == null)
            {
                component = visual.GetRootObject().AddComponent<MBAutoTranslateLongTouchNote>();
            }
            component.MoveTo(position, durationStartTime, durationEndTime);


            //노트 연결선////////////////////////////////////////////////////
            if (base.GetMark().IsReleased())
            {
                // A released mark is linked to its partner's transform, and nothing is drawn when
                // that transform is null.
                Transform Unit = base.GetMark().GetLinkedMark().GetTransform();
                if (Unit != null)
                {
                    MBStarResource res = MBStarResource.Instance;

                    // The pooled connection is kept until Release returns it.
                    connection = res.CreateNoteConnetion();

                    if (connection != null)
                    {
                        MBNoteConnection noteConnection = connection.GetComponent<MBNoteConnection>();
                        if (noteConnection == null)
                        {
                            noteConnection = connection.AddComponent<MBNoteConnection>();
                        }

                        noteConnection.SetTransforms(visual.GetRootObject().transform,Unit);

                    }
                }
            }

        }

        public override void Resume()
        {
            visual.ReleaseAperture();
        }

        public override void Release()
        {
            if (connection != null)
            {
                connection.DestroyByPool();
                connection = null;
            }
        }


        public override void ApplyNoteGroup(Metadata.DynamicNoteGroup p)
        {
            visual.noteGroup = p;
        }


        protected override void SetJudgeType(JudgeType p)
        {
            MBStarResource instance = MBStarResource.Instance;
            // Judgement graphics are parented to the single visual's root object.
            instance.CreateJudgeGfx(p, base.GetMark(), visual, visual.GetRootObject());
        }


        public override string ToString()
        {
            return string.Format("MarkStarHitLong : _hitEnd ={0}", this.visual);
        }
    }
}
