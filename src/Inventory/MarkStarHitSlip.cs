/*
 * Judges a swipe note that is tied to a slot rather than a lane direction. After the judge count,
 * a set swipe flag for the slot or the base CanJudge scores it, and passing the window end scores
 * a Miss. SetLane must store the slot before judging, because GameHost feeds the input lookup,
 * tutorial cues, hit graphics and desktop placement. Update picks GuideUpdate, which adds a
 * one-time tutorial cue, for local sessions and PlayUpdate otherwise, and ApplySpeed runs it while
 * the mark is focused. Pause shows the visual and moves it along a touch path or a left or right
 * desktop lane chosen by slot.
 */
using System;
using UnityEngine;
using App;

namespace Inventory
{
    internal class MarkStarHitSlip : NoteJudge
    {
        /// <summary>
        /// Shifts the clock for the tutorial cue: at -100 the cue waits until the clock is at least
        /// 100 ticks past the judge count.
        /// </summary>
        private float cueOffset = -100f;
        private bool cueSent = false;

        private NoteVisual visual = new NoteVisual();
        /// <summary>
        /// Holds the SlotKind value 0 until SetLane is called.
        /// </summary>
        private SlotKind slotKind;
        private GameObject connection = null;
        private Action updateAction = null;

        public MarkStarHitSlip(Mark p)
            : base(p)
        {
        }

        public override void Update()
        {
            StarDanceProcessor instance = StarDanceProcessor.GetInstance();

            int judgeStartTime = ((ChartMark)base.GetMark()).GetPosition();
            base.SetJudgeCount(judgeStartTime + instance.LeftLimit());
            // The late edge uses TopLimit instead of RightLimit, so swipes get their own
            // tolerance.
            this.SetJudgeWindow(judgeStartTime + base.GetMark().GetLength() + instance.TopLimit());

            this.cueSent = false;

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

            if (num > base.GetJudgeWindow())
            {
                Miss();
                return;
            }

            if (!base.GetMark().IsAuto() && num >= base.GetJudgeCount())
            {
                if (this.IsSwiped() || base.CanJudge())
                {
                    Hit();
                }
            }
        }


        private void GuideUpdate()
        {

            GameClock instance = GameClock.GetInstance();
            int num = instance.DeltaTime;

            // The cue is sent once per Update and only when a tutorial exists, whichever input
            // mode is active.
            if (!this.cueSent && ChartSession.GetInstance().GetTutorial() != null && instance.DeltaTime + cueOffset >= base.GetJudgeCount())
            {
                this.cueSent = true;
                if (GameOptions.GetInstance().GetIsTouchMode())
                {
                    Data.TutorialCues.ScoreEvent soundCode = Data.TutorialCues.ScoreEvent.g;
                    NoteData.NoteLane lane = NoteData.NoteLane.b;
                    // Each slot maps to its own cue and lane; slots not listed keep cue g and lane
                    // b.
                    switch (GameHost())
                    {
                        case SlotKind.Second:
                            soundCode = Data.TutorialCues.ScoreEvent.g;
                            lane = NoteData.NoteLane.b;
                            break;
                        case SlotKind.First:
                            soundCode = Data.TutorialCues.ScoreEvent.f;
                            lane = NoteData.NoteLane.g;
                            break;
                        case SlotKind.Fourth:
                            soundCode = Data.TutorialCues.ScoreEvent.i;
                            lane = NoteData.NoteLane.d;
                            break;
                        case SlotKind.Third:
                            soundCode = Data.TutorialCues.ScoreEvent.h;
                            lane = NoteData.NoteLane.i;
                            break;
                    }
                    ChartSession.GetInstance().GetTutorial().ShowCue(soundCode, (int)lane);
                }
                else
                {
                    // Desktop mode sends event value 4 for Second or Fourth and 3 otherwise. It
                    // uses lane 4 for Second or for the slot whose value is 0, and lane 6
                    // otherwise.
                    ChartSession.GetInstance().GetTutorial().ShowCue((Data.TutorialCues.ScoreEvent)(GameHost() == SlotKind.Second || GameHost() == SlotKind.Fourth ? 4 : 3), GameHost() == SlotKind.Second || (int)GameHost() == 0 ? 4 : 6);
                }

            }

            if (num > base.GetJudgeWindow())
            {
                Miss();
                return;
            }


            if (!base.GetMark().IsAuto() && num >= base.GetJudgeCount())
            {
                if (this.IsSwiped() || base.CanJudge())
                {
                    Hit();
                }
            }
        }

        private bool IsSwiped()
        {
            // swipeFlags is indexed by the slot's integer value, so every SlotKind in use must fit
            // within the array.
            if (!(NoteJudge.swipeFlags[(int)this.GameHost()]))
            {
                return false;
            }
            return true;
        }

        private void Hit()
        {
            // Clears the slot's swipe flag so one swipe scores one note.
            NoteJudge.swipeFlags[(int)this.GameHost()] = false;

            HitCurve instance = HitCurve.GetInstance();
            // The relative position is halved: for example, 0.4 is recorded as 0.2.
            float p = 0.5f * instance.GetRelativePos(((ChartMark)base.GetMark()).GetPosition());
            base.JudgeNote(new JudgeInfo(p, Grade.Good, true, base.GetMark(), this.visual));

            MBStarResource instance2 = MBStarResource.Instance;

            if (GameOptions.GetInstance().GetIsTouchMode())
            {
                instance2.CreateHitGfx(base.GetMark(), this.visual);
            }
            else
            {
                // Slot value 0 and Third show the slip effect with isUp true, and the other slots
                // with false.
                bool isUp = ((int)GameHost() == 0 || GameHost() == SlotKind.Third) ? true : false;
                instance2.CreateHitSlipGfx(base.GetMark(), this.visual, isUp);
            }
            // The slip clip plays in both modes.
            instance2.PlayHitSlipClip(base.GetMark());
        }

        private void Miss()
        {
            float value = float.MaxValue;
            base.JudgeNote(new JudgeInfo(value, Grade.Miss, true, base.GetMark(), this.visual));
        }

        public override void Dispose()
        {
            base.GetMark().Release();
            this.visual.Destroy();
        }

        public override Transform GetTransform()
        {
            if (this.visual.GetRootObject() != null)
            {
                return this.visual.GetRootObject().transform;
            }
            return null;
        }


        public override void SetTint(TintMode p)
        {
            this.visual.SetTint(p);
        }

        public override void Pause()
        {
            this.visual.Show(base.GetNoteData(), base.GetMark());

            if ((this.visual.GetRootObject() == null))
            {
                return;
            }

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

            float laneStartX = width / 6;
            float unitHeight = height * 0.125f;

            float rowHeight = unitHeight + unitHeight;
            float laneX_cr = rowHeight + rowHeight;
            float leftStartX = width * 0.4f;
            float rightStartX = width * 0.6f;

            float leftEndX = laneStartX;
            float rightEndX = width - laneStartX;

            Vector3 fromPos = this.visual.GetRootObject().transform.position;
            Vector3 toPos = Vector3.zero;

            bool isUse = false;

            // First and Second slide left from 40% of the width, and Third and Fourth slide right
            // from 60%, all at half the screen height. For 1200x800 that is 480 to 200 or 720 to
            // 1000, at y 400.
            switch (GameHost())
            {
                case SlotKind.First:
                case SlotKind.Second:
                    fromPos = new Vector3(leftStartX, laneX_cr, 0f);
                    toPos = new Vector3(leftEndX, laneX_cr, 0f);
                    isUse = true;
                    break;
                case SlotKind.Third:
                case SlotKind.Fourth:
                    fromPos = new Vector3(rightStartX, laneX_cr, 0f);
                    toPos = new Vector3(rightEndX, laneX_cr, 0f);
                    isUse = true;
                    break;
                default:
                    isUse = false;
                    break;
            }

            if (isUse)
            {
                GameClock instance = GameClock.GetInstance();
                // The travel time is the seconds left until the mark's position.
                float durationTime = instance.BeatsToSeconds(((ChartMark)base.GetMark()).GetPosition() - instance.DeltaTime);

                MBAutoTranslate translate = this.visual.GetRootObject().GetComponent<MBAutoTranslate>();
                if (translate == null)
                {
                    translate = this.visual.GetRootObject().AddComponent<MBAutoTranslate>();
                }

                translate.MoveTo(fromPos, toPos, durationTime);
            }
        }

        public void MoveAlongTouchLane()
        {
            Vector3 position = this.visual.GetRootObject().transform.position;

            GameClock instance = GameClock.GetInstance();
            float durationTime = instance.BeatsToSeconds(((ChartMark)base.GetMark()).GetPosition() - instance.DeltaTime);

            MBAutoTranslateTouchNote translate = this.visual.GetRootObject().GetComponent<MBAutoTranslateTouchNote>();
            if (translate == null)
            {
                translate = this.visual.GetRootObject().AddComponent<MBAutoTranslateTouchNote>();
            }

            // Touch notes move from their current position.
            translate.MoveTo(position, durationTime);


            //노트 연결선////////////////////////////////////////////////////
            if (base.GetMark().IsReleased())
            {
                // A released mark draws a pooled connection to its linked mark's transform when
                // that transform exists.
                Transform Unit = base.GetMark().GetLinkedMark().GetTransform();
                if (Unit != null)
                {
                    MBStarResource res = MBStarResource.Instance;

                    connection = res.CreateNoteConnetion();

                    if (connection != null)
                    {
                        MBNoteConnection noteConnection = connection.GetComponent<MBNoteConnection>();
                        if (noteConnection == null)
                        {
                            noteConnection = connection.AddComponent<MBNoteConnection>();
                        }

                        noteConnection.SetTransforms(visual.GetRootObject().transform, Unit);
                    }
                }
            }


        }

        public override void ApplyNoteGroup(Metadata.DynamicNoteGroup p)
        {
            this.visual.noteGroup = p;
        }

        public override void Resume()
        {
            this.visual.ReleaseAperture();
        }

        public override void Release()
        {
            if (connection != null)
            {
                connection.DestroyByPool();
                connection = null;
            }
        }

        protected override void SetJudgeType(JudgeType p)
        {
            MBStarResource instance = MBStarResource.Instance;
            instance.CreateJudgeGfx(p, base.GetMark(), this.visual, this.visual.GetRootObject());
        }


        public override string ToString()
        {
            return string.Format("MarkStarHitSlip: _hitEnd={0}", this.visual);
        }

        public SlotKind GameHost()
        {
            return slotKind;
        }


        public void SetLane(SlotKind p)
        {
            slotKind = p;
        }
    }
}
