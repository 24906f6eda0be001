/*
 * Tracks one chart note through a Waiting, Active and Finished lifecycle and hands display and
 * judging work to a NoteJudge it owns. The parameterless GetPosition is the per-frame step. Its
 * first call runs Initialize, which records the start time, fills the aeration count from the
 * processor's handler when it is zero, and switches to Active. Later calls pass the elapsed
 * fraction to the judge, or advance the group once a focused mark without a judge reaches its
 * time. Every judge-dependent call is skipped while the judge is null, so SetupJudge or
 * SetupSlideJudge must run first. Dispose ends the lifecycle.
 */
using System.IO;
using App;
using App.Avatars;
using UnityEngine;

namespace Inventory
{
    public class Mark : ChartMark
    {
        /// <summary>
        /// Starts Waiting as a Tap with no slide note, zero hits and not released, so the first
        /// GetPosition call runs Initialize.
        /// </summary>
        public Mark() : base()
        {
            SetState(Mark.MarkState.Waiting);
            SetKind(NoteJudge.NoteKind.Tap);
            hasSlideNote = false;
            hitCounter = 0;
            SetReleased(false);
        }

        /// <summary>
        /// Runs only from Waiting, and the final switch to Active keeps later calls from repeating
        /// it. The aeration count is filled before the judge is paused and updated, so
        /// OnSpotChanged sees the count as it may have just been set here.
        /// </summary>
        private void Initialize()
        {
            if (GetState() != Mark.MarkState.Waiting)
            {
                return;
            }

            ResetTiming();

            StarDanceProcessor processor = StarDanceProcessor.GetInstance();
            AerationHandler handler = processor.JudgeHolder();

            if (GetAerationCount() == 0)
            {
                SetLength(handler.GetSortValue(this));
            }
            GetEndPosition();
            if (judge != null)
            {
                judge.Update();
            }
            else
            {
                Logger.Info("error", new object[0]);
            }
            if (GetAerationCount() > 0)
            {
                handler.OnSpotChanged(this);
            }

            SetState(Mark.MarkState.Active);
        }

        /// <summary>
        /// Sets startTime to now and inverseDuration to one over the ticks left until the base
        /// position, so the progress in GetPosition reaches 1 at that position. Example: position
        /// 1200 and now 1000 give 1/200 = 0.005, so at time 1100 progress is 0.5.
        /// </summary>
        private void ResetTiming()
        {
            GameClock clock = GameClock.GetInstance();
            startTime = clock.DeltaTime;
            int num = base.GetPosition() - this.startTime;
            // A zero gap is clamped to 1 so the division below never divides by zero.
            if (num == 0)
            {
                num = 1;
            }
            this.inverseDuration = 1f / (float)num;
        }

        /// <summary>
        /// Auto marks get the Dark tint and others Bright; nothing happens without a judge.
        /// </summary>
        public override void Activate()
        {
            if (this.judge != null)
            {
                NoteJudge.TintMode s = (this.IsAuto() ? NoteJudge.TintMode.Dark : NoteJudge.TintMode.Bright);
                this.judge.SetTint(s);
            }
        }

        public override void Dispose()
        {
            if (this.judge != null)
            {
                this.judge.Dispose();
            }
            // Finished makes GetPosition return at once from then on.
            this.SetState(Mark.MarkState.Finished);
        }

        /// <summary>
        /// Each state behaves differently: Waiting initializes and returns without applying
        /// progress, Active updates, and Finished does nothing.
        /// </summary>
        public void GetPosition()
        {
            Mark.MarkState current = GetState();
            if (current == Mark.MarkState.Waiting)
            {
                this.Initialize();
                return;
            }
            if (current != Mark.MarkState.Active)
            {
                return;
            }
            GameClock clock = GameClock.GetInstance();
            if (this.judge != null)
            {
                float num = (float)(clock.DeltaTime - this.startTime) * this.inverseDuration;
                this.judge.ApplySpeed(num);
                return;
            }
            // Without a judge, the mark moves its group on only when it is the group's current
            // mark and the clock has reached its position.
            if (this.IsFocused() && clock.DeltaTime >= base.GetPosition())
            {
                base.GetGroup().Advance();
            }
        }

        /// <summary>
        /// Reads this mark's note data from the stream. It may run only once, since the assertion
        /// expects no data yet.
        /// </summary>
        public void Load(BinaryReader A_0)
        {
            Logger.Assert(null == this.GameSettings());
            this.SetNoteData(new NoteData());
            this.GameSettings().Read(A_0);
            // This calls the base ChartMark SetLength, not this class's SetLength, which writes
            // the aeration count.
            base.SetLength(this.GameSettings().GetLength());
        }

        public void SetupJudge(NoteData A_0, NoteData A_1)
        {
            this.judge = NoteJudge.Create(this.GetKind(), this, A_0, A_1);
        }

        /// <summary>
        /// Slide judges get start data only and no end data. hasSlideNote is set only when Create
        /// returns a MarkStarHitSlip, which the shown Create does for the Slide kind.
        /// </summary>
        public void SetupSlideJudge(NoteJudge.SlotKind A_0, NoteData A_1)
        {
            this.judge = NoteJudge.Create(this.GetKind(), this, A_1, null);
            MarkStarHitSlip slip = this.judge as MarkStarHitSlip;
            if (slip != null)
            {
                slip.SetLane(A_0);
                this.hasSlideNote = true;
            }
        }

        public override string ToString()
        {
            return string.Format("{0}, AerationCount={1}", base.ToString(), this.GetAerationCount().ToString());
        }

        public void ApplyNoteGroup(Metadata.DynamicNoteGroup A_0)
        {
            if (this.judge != null)
            {
                this.judge.ApplyNoteGroup(A_0);
            }
            this.SetNoteGroup(A_0);
        }

        public void GetEndPosition()
        {
            if (this.judge != null)
            {
                this.judge.Pause();
            }
        }

        public void IsLong()
        {
            if (this.judge != null)
            {
                this.judge.Resume();
            }
        }

        /// <summary>
        /// Releases the judge, then the linked mark. The partner's link is cleared before its
        /// Release is called, so that call finds no link and the recursion stops after one step.
        /// </summary>
        public void Release()
        {
            if (this.judge != null)
            {
                this.judge.Release();
            }
            if (this.GetLinkedMark() != null)
            {
                this.GetLinkedMark().SetReleased(false);
                this.GetLinkedMark().SetLinkedMark(null);
                this.GetLinkedMark().Release();
            }
            this.SetReleased(false);
            this.SetLinkedMark(null);
        }

        public Transform GetTransform()
        {
            if (this.judge != null)
            {
                return this.judge.GetTransform();
            }
            return null;
        }

        public bool IsAuto()
        {
            return this.isAuto;
        }

        /// <summary>
        /// An unchanged value does nothing; any change, to true or to false, sets the judge's tint
        /// to Dark.
        /// </summary>
        public void SetAuto(bool A_0)
        {
            if (isAuto == A_0)
            {
                return;
            }
            isAuto = A_0;
            if (judge != null)
            {
                judge.SetTint(NoteJudge.TintMode.Dark);
            }
        }

        public MarkState GetState()
        {
            return state;
        }

        private void SetState(MarkState A_0)
        {
            this.state = A_0;
        }

        /// <summary>
        /// True when this mark is the current mark of its base group.
        /// </summary>
        public bool IsFocused()
        {
            return this == base.GetGroup().Current();
        }

        public float GetSpeed()
        {
            return this.speed;
        }

        public void SetSpeed(float A_0)
        {
            this.speed = A_0;
        }

        public NoteData GameSettings()
        {
            return this.noteData;
        }

        private void SetNoteData(NoteData A_0)
        {
            this.noteData = A_0;
        }

        public int GetAerationCount()
        {
            return this.aerationCount;
        }

        /// <summary>
        /// Writes the aeration count; Initialize fills it from the handler when it is zero.
        /// </summary>
        public void SetLength(int A_0)
        {
            this.aerationCount = A_0;
        }

        public bool IsHidden()
        {
            return this.isHidden;
        }

        public void SetHidden(bool A_0)
        {
            this.isHidden = A_0;
        }

        public bool HasSlideNote()
        {
            return this.hasSlideNote;
        }

        public Mark GetLinkedMark()
        {
            return this.linkedMark;
        }

        public void SetLinkedMark(Mark A_0)
        {
            this.linkedMark = A_0;
        }

        public bool IsReleased()
        {
            return this.isReleased;
        }

        public void SetReleased(bool A_0)
        {
            this.isReleased = A_0;
        }

        public int GetHitCounter()
        {
            return this.hitCounter;
        }

        /// <summary>
        /// Writes the hit counter, which NoteVisual.Show reads for slide notes in touch mode.
        /// </summary>
        public void SetPosition(int A_0)
        {
            this.hitCounter = A_0;
        }

        public NoteJudge.NoteKind GetKind()
        {
            return this.kind;
        }

        public void SetKind(NoteJudge.NoteKind A_0)
        {
            this.kind = A_0;
        }

        public Metadata.DynamicNoteGroup GetNoteGroup()
        {
            return this.noteGroup;
        }

        private void SetNoteGroup(Metadata.DynamicNoteGroup value)
        {
            this.noteGroup = value;
        }

        private bool isAuto;
        private NoteJudge judge;
        /// <summary>
        /// Clock time recorded by ResetTiming; progress is measured from here.
        /// </summary>
        private int startTime;
        /// <summary>
        /// Reciprocal of the ticks from startTime to the base position, never built from a zero
        /// gap.
        /// </summary>
        private float inverseDuration;
        private bool hasSlideNote;
        private int hitCounter;
        private MarkState state;
        private float speed;
        private NoteData noteData;
        private int aerationCount;
        private bool isHidden;
        private Mark linkedMark;
        private bool isReleased;
        private NoteJudge.NoteKind kind;
        private Metadata.DynamicNoteGroup noteGroup;

        public enum MarkState
        {
            Waiting,

            Active,

            Finished
        }
    }
}
