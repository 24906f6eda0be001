/*
 * Judges a note that needs two directions held down at the same time. Update fixes the tick window
 * from the mark's position and length, and picks GuideUpdate for a local session or PlayUpdate
 * otherwise. ApplySpeed then runs that choice on every call while the mark is focused. Input comes
 * through the static buttonDown and buttonUp arrays that all judges share, and this class consumes
 * the entries for its two directions. Pause shows both visuals, animates them toward the hit
 * moment and links them with a pooled connection object, which Release returns.
 */
using System;
using UnityEngine;
using App;

namespace Inventory
{
    internal class MarkHitTwice : NoteJudge
    {
        /// <summary>
        /// Cleared in Update and set by ApplySpeed once a tutorial exists and the clock passes the
        /// mark position minus defaultRange.
        /// </summary>
        private bool cueSent = false;
        private NoteVisual firstVisual = new NoteVisual();
        private NoteVisual secondVisual = new NoteVisual();
        /// <summary>
        /// Latched press state for each visual's direction. It is kept across frames because the
        /// two presses can arrive in different frames, and Pause clears it.
        /// </summary>
        private bool firstPressed = false;
        private bool secondPressed = false;
        private GameObject connection = null;
        private Action updateAction = null;

        public MarkHitTwice(Mark p)
            : base(p)
        {
        }

        public override void Update()
        {
            StarDanceProcessor instance = StarDanceProcessor.GetInstance();

            // Example: with position 1000, LeftLimit -60, length 0 and RightLimit 60, the judge
            // count is 940 and the window ends at 1060 ticks.
            int judgeStartTime = ((ChartMark)base.GetMark()).GetPosition();
            base.SetJudgeCount(judgeStartTime + instance.LeftLimit());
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
            if (!this.cueSent && SessionRegistry.GetTutorial() != null && GameClock.GetInstance().DeltaTime + defaultRange > ((ChartMark)base.GetMark()).GetPosition())
            {
                this.cueSent = true;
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

            // Anything later than the window end counts as a miss for both halves, and this is
            // checked before any input is read.
            if (num > base.GetJudgeWindow())
            {
                Miss();
                return;
            }

            if (!base.GetMark().IsAuto() && num >= base.GetJudgeCount())
            {
                // BothPressed is evaluated first, so it consumes this frame's button flags even
                // when the base CanJudge alone would pass.
                if (this.BothPressed() || this.CanJudge())
                {
                    Hit();
                }
            }
        }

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
                if (this.BothPressed() || this.CanJudge())
                {
                    Hit();
                }
            }

        }




        private bool BothPressed()
        {
            // Up flags are handled before down flags, so a release and a new press on the same
            // direction in one frame leave it pressed. Each handled flag is cleared so that no
            // other judge sees it again.
            if (NoteJudge.buttonUp[this.firstVisual.direction])
            {
                this.firstPressed = false;
                NoteJudge.buttonUp[this.firstVisual.direction] = false;
            }
            if (NoteJudge.buttonDown[this.firstVisual.direction])
            {
                this.firstPressed = true;
                NoteJudge.buttonDown[this.firstVisual.direction] = false;
            }
            if (NoteJudge.buttonUp[this.secondVisual.direction])
            {
                this.secondPressed = false;
                NoteJudge.buttonUp[this.secondVisual.direction] = false;
            }
            if (NoteJudge.buttonDown[this.secondVisual.direction])
            {
                this.secondPressed = true;
                NoteJudge.buttonDown[this.secondVisual.direction] = false;
            }

            if (this.firstPressed && this.secondPressed)
            {
                return true;
            }

            return false;
        }

        private void Hit()
        {
            NoteJudge.buttonDown[this.firstVisual.direction] = false;
            NoteJudge.buttonDown[this.secondVisual.direction] = false;

            HitCurve instance = HitCurve.GetInstance();
            float p = instance.GetRelativePos(((ChartMark)base.GetMark()).GetPosition());

            // Both halves share one timing value taken from the mark position; they differ only in
            // the flag and the visual, and the second half is passed true.
            base.JudgeNote(new JudgeInfo(p, Grade.Good, false, base.GetMark(), this.firstVisual));
            base.JudgeNote(new JudgeInfo(p, Grade.Good, true, base.GetMark(), this.secondVisual));

            MBStarResource instance2 = MBStarResource.Instance;
            instance2.CreateHitGfx(base.GetMark(), this.firstVisual);
            instance2.CreateHitGfx(base.GetMark(), this.secondVisual);
            instance2.PlayHitOnceClip(base.GetMark());

        }

        private void Miss()
        {
            // A miss carries float.MaxValue as its timing value for both halves.
            float max = float.MaxValue;

            base.JudgeNote(new JudgeInfo(max, Grade.Miss, false, base.GetMark(), this.firstVisual));
            base.JudgeNote(new JudgeInfo(max, Grade.Miss, true, base.GetMark(), this.secondVisual));

        }

        public override void Dispose()
        {
            base.GetMark().Release();
            this.firstVisual.Destroy();
            this.secondVisual.Destroy();
        }

        public override Transform GetTransform()
        {
            // Only the first visual's transform is exposed, and the result is null when that
            // visual has no root object.
            if (this.firstVisual.GetRootObject() != null)
            {
                return this.firstVisual.GetRootObject().transform;
            }
            return null;
        }


        public override void SetTint(TintMode p)
        {
            this.firstVisual.SetTint(p);
            this.secondVisual.SetTint(p);
        }

        public override void Resume()
        {
            this.firstVisual.ReleaseAperture();
            this.secondVisual.ReleaseAperture();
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
            this.firstVisual.noteGroup = p;
            this.secondVisual.noteGroup = p;
        }


        public override void Pause()
        {
            // The first visual uses the note data and the second uses the end data, so one mark
            // produces two notes on screen.
            this.firstVisual.Show(base.GetNoteData(), base.GetMark());
            this.secondVisual.Show(base.GetEndData(), base.GetMark());

            this.firstPressed = false;
            this.secondPressed = false;

            // If either visual has no root object, no movement or connection is set up.
            if ((this.firstVisual.GetRootObject() == null) || (this.secondVisual.GetRootObject() == null))
            {
                return;
            }

            GameClock instance = GameClock.GetInstance();
            // Seconds from now until the mark's position. Both notes use the same duration, so
            // they arrive together.
            float durationTime = instance.BeatsToSeconds(((ChartMark)base.GetMark()).GetPosition() - instance.DeltaTime);

            Vector3 position = this.firstVisual.GetRootObject().transform.position;
            // An already attached translator is reused, so repeated Pause calls do not stack
            // components.
            MBAutoTranslateTouchNote translate = this.firstVisual.GetRootObject().GetComponent<MBAutoTranslateTouchNote>();
            if (translate == null)
            {
                translate = this.firstVisual.GetRootObject().AddComponent<MBAutoTranslateTouchNote>();
            }

            translate.MoveTo(position, durationTime);

            position = this.secondVisual.GetRootObject().transform.position;
            translate = this.secondVisual.GetRootObject().GetComponent<MBAutoTranslateTouchNote>();
            if (translate == null)
            {
                translate = this.secondVisual.GetRootObject().AddComponent<MBAutoTranslateTouchNote>();
            }
            translate.MoveTo(position, durationTime);


            //Dual Touch Connection
            MBStarResource res = MBStarResource.Instance;
            // The connection is kept in a field until Release returns it to the pool.
            connection = res.CreateNoteConnetion();

            if (connection != null)
            {
                MBNoteConnection noteConnection = this.connection.GetComponent<MBNoteConnection>();
                if (noteConnection == null)
                {
                    noteConnection = connection.AddComponent<MBNoteConnection>();
                }

                noteConnection.SetTransforms(firstVisual.GetRootObject().transform, secondVisual.GetRootObject().transform);
            }

        }



        protected override void SetJudgeType(JudgeType p)
        {
            MBStarResource instance = MBStarResource.Instance;
            // Judgement graphics attach to the first visual only.
            instance.CreateJudgeGfx(p, base.GetMark(), this.firstVisual, this.firstVisual.GetRootObject());
        }


        public override string ToString()
        {
            return string.Format("MarkHitTwice: _hitEnd0={0} _hitEnd1={1}", this.firstVisual, this.secondVisual);
        }
    }
}
