/*
 * Judges a single tap note. Once the clock reaches the judge count, a down flag on the note's
 * direction or the base CanJudge scores it Good, and passing the window end scores a Miss. Update
 * sets the window from the mark's position and length and picks GuideUpdate or PlayUpdate by
 * session. ApplySpeed also sends a one-time tutorial cue and runs the chosen update only while the
 * mark is focused. Pause shows the visual and moves it toward the hit point, either along a touch
 * path with an optional link to a released partner mark, or along a screen-proportional desktop
 * lane.
 */
using System;
using UnityEngine;
using App;

namespace Inventory
{
    internal class MarkStarHitOnce : NoteJudge
    {
        /// <summary>
        /// Reset by Update so that the tutorial cue fires once per setup.
        /// </summary>
        private bool cueSent = false;

        private NoteVisual visual = new NoteVisual();
        private GameObject connection = null;
        private Action updateAction = null;

        public MarkStarHitOnce(Mark p)
            : base(p)
        {
        }

        public override void Update()
        {
            StarDanceProcessor instance = StarDanceProcessor.GetInstance();

            int judgeStartTime = ((ChartMark)base.GetMark()).GetPosition();
            base.SetJudgeCount(judgeStartTime + instance.LeftLimit());
            // Example: position 1000, length 0, LeftLimit -60 and RightLimit 60 give an accepting
            // range of 940..1060 ticks.
            this.SetJudgeWindow(judgeStartTime + base.GetMark().GetLength() + instance.RightLimit());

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
            this.visual.SetLerpFactor(p);

            // The cue fires the first time the clock, shifted by defaultRange, passes the mark
            // position, and only when a tutorial exists.
            if (!this.cueSent && ChartSession.GetInstance().GetTutorial() != null && GameClock.GetInstance().DeltaTime + defaultRange > ((ChartMark)base.GetMark()).GetPosition())
            {
                this.cueSent = true;
                ChartSession.GetInstance().GetTutorial().ShowCue(Data.TutorialCues.ScoreEvent.a, (int)base.GetNoteData().GetLane());
            }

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

            // Anything beyond the window end is a miss, and this is checked before input.
            if (num > base.GetJudgeWindow())
            {
                Miss();
                return;
            }

            if (!base.GetMark().IsAuto() && num >= base.GetJudgeCount())
            {
                // IsPressed only reads the flag; Hit is what clears it.
                if (this.IsPressed() || base.CanJudge())
                {
                    Hit();
                }
            }
        }

        /// <summary>
        /// Uses the same judging as PlayUpdate, because this note's tutorial cue is sent from
        /// ApplySpeed instead.
        /// </summary>
        private void GuideUpdate()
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
                if (this.IsPressed() || base.CanJudge())
                {
                    Hit();
                }
            }
        }


        private bool IsPressed()
        {
            if (!(NoteJudge.buttonDown[this.visual.direction]))
            {
                return false;
            }
            return true;
        }

        private void Hit()
        {
            // Consumes the down flag so one press scores one note.
            NoteJudge.buttonDown[this.visual.direction] = false;

            HitCurve instance = HitCurve.GetInstance();
            float p = instance.GetRelativePos(((ChartMark)base.GetMark()).GetPosition());
            // The note is scored at the relative position of the mark's own position, not at the
            // input time.
            base.JudgeNote(new JudgeInfo(p, Grade.Good, true, base.GetMark(), this.visual));

            MBStarResource instance2 = MBStarResource.Instance;
            instance2.CreateHitGfx(base.GetMark(), this.visual);
            instance2.PlayHitOnceClip(base.GetMark());

        }

        private void Miss()
        {

            float max = float.MaxValue;
            // A miss carries float.MaxValue as its timing value.
            base.JudgeNote(new JudgeInfo(max, Grade.Miss, true, base.GetMark(), this.visual));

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

            // Touch mode moves the note from its current position, while desktop mode uses fixed
            // lane coordinates.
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
            Vector3 position = this.visual.GetRootObject().transform.position;

            GameClock instance = GameClock.GetInstance();
            // Seconds remaining until the mark's position, which is the travel time for either
            // path.
            float durationTime = instance.BeatsToSeconds(((ChartMark)base.GetMark()).GetPosition() - instance.DeltaTime);

            float width = Screen.width;
            float height = Screen.height;

            // For 1200x800 this gives lane ends at 200 and 1000, starts at 480 and 720, and rows
            // at 200, 400 and 600 pixels.
            float laneStartX = width / 6;
            float unitHeight = height * 0.125f;

            float rowHeight = unitHeight + unitHeight;
            float laneX_cr = rowHeight + rowHeight;
            float leftStartX = width * 0.4f;
            float rightStartX = width * 0.6f;

            float leftEndX = laneStartX;
            float rightEndX = width - laneStartX;

            Vector3 toPos = Vector3.zero;

            bool isUse = false;

            // Lanes not listed leave isUse false, so the note keeps its position and gets no
            // translator.
            switch (base.GetNoteData().GetLane())
            {
                case NoteData.NoteLane.g:
                    position = new Vector3(leftStartX, laneX_cr + rowHeight, 0f);
                    toPos = new Vector3(leftEndX, laneX_cr + rowHeight, 0f);
                    isUse = true;
                    break;
                case NoteData.NoteLane.e:
                    position = new Vector3(leftStartX, laneX_cr, 0f);
                    toPos = new Vector3(leftEndX, laneX_cr, 0f);
                    isUse = true;
                    break;
                case NoteData.NoteLane.b:
                    position = new Vector3(leftStartX, rowHeight, 0f);
                    toPos = new Vector3(leftEndX, rowHeight, 0f);
                    isUse = true;
                    break;
                case NoteData.NoteLane.i:
                    position = new Vector3(rightStartX, laneX_cr + rowHeight, 0f);
                    toPos = new Vector3(rightEndX, laneX_cr + rowHeight, 0f);
                    isUse = true;
                    break;
                case NoteData.NoteLane.f:
                    position = new Vector3(rightStartX, laneX_cr, 0f);
                    toPos = new Vector3(rightEndX, laneX_cr, 0f);
                    isUse = true;
                    break;
                case NoteData.NoteLane.d:
                    position = new Vector3(rightStartX, rowHeight, 0f);
                    toPos = new Vector3(rightEndX, rowHeight, 0f);
                    isUse = true;
                    break;
                default:
                    isUse = false;
                    break;
            }

            if (isUse)
            {
                // An already attached translator is reused rather than added again.
                MBAutoTranslate translate = this.visual.GetRootObject().GetComponent<MBAutoTranslate>();
                if (translate == null)
                {
                    translate = this.visual.GetRootObject().AddComponent<MBAutoTranslate>();
                }



                translate.MoveTo(position, toPos, durationTime);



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



            // Touch notes travel from where they already are over the remaining time.
            translate.MoveTo(position, durationTime);



            //노트 연결선////////////////////////////////////////////////////
            if (base.GetMark().IsReleased())
            {
                // A released mark draws a connection to its linked mark's transform when that
                // transform exists.
                Transform Unit = base.GetMark().GetLinkedMark().GetTransform();
                if (Unit != null)
                {
                    MBStarResource res = MBStarResource.Instance;

                    // The connection is kept until Release returns it to the pool.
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


        public override void ApplyNoteGroup(Metadata.DynamicNoteGroup p)
        {
            this.visual.noteGroup = p;
        }


        protected override void SetJudgeType(JudgeType p)
        {
            MBStarResource instance = MBStarResource.Instance;
            instance.CreateJudgeGfx(p, base.GetMark(), this.visual, this.visual.GetRootObject());
        }


        public override string ToString()
        {
            return string.Format("MarkStarHitOnce: _hitEnd={0}", this.visual);
        }
    }
}
