/*
 * Records one packed 16-bit code per hit into a list and lets a strategy decide when to send that
 * list and clear it. The constructor picks the strategy once. After that, RecordHit appends codes,
 * and Flush hands the shared list to the strategy, which checks the game clock and, when a send is
 * due, sends the list and clears it. End gives the strategy a last chance at the remainder. The
 * tracker owns the list but the strategy empties it, so the hit count, not the list, holds the
 * running total.
 */
using System;
using System.Collections.Generic;
using App;
using App.Avatars;

namespace Inventory
{
    /// <summary>
    /// Collects packed hit codes and hands them to one submit strategy chosen at construction:
    /// bubble mode when GameOptions.GetIsBubbleMode() is true, else key-star batches.
    /// </summary>
    internal class HitTracker
    {
        /// <summary>
        /// Holds unsent hit codes; the strategies clear this same list after each send.
        /// </summary>
        private List<short> hits = new List<short>();

        private HitStrategy strategy;

        /// <summary>
        /// Counts every hit ever recorded; unlike the list, it is never reset.
        /// </summary>
        private int hitCount;

        public HitTracker()
        {
            GameOptions options = GameOptions.GetInstance();
            bool flag = options.GetIsBubbleMode();
            HitStrategy hitStrategy;
            if (flag)
            {
                hitStrategy = new BubbleHitStrategy();
            }
            else
            {
                hitStrategy = new KeyStarHitStrategy();
            }
            this.strategy = hitStrategy;
        }

        public void RecordHit(int position, Mark mark)
        {
            GameData gameData = GameData.GetLocal();
            // A null mark or missing local GameData records nothing and leaves the count
            // unchanged.
            bool flag = mark == null || gameData == null;
            if (!flag)
            {
                // Packs the hit counter from bit 8 up, the kind into bits 4–7 and the primary cue
                // into bits 0–3. Nothing masks these values, so each must fit its field. Example:
                // counter 1, kind 2 and cue 3 give 0x123 (291). GameData must be a ModeActorBase,
                // or the as cast gives null and GetPrimaryCue throws.
                short num = (short)((short)mark.GetHitCounter() << 8 | (short)(int)mark.GetKind() << 4 | (short)(int)((gameData as ModeActorBase).GetPrimaryCue()));
                bool flag2 = mark.IsAuto();
                if (flag2)
                {
                    // Bit 11 flags an auto-played mark, so 291 becomes 2339.
                    num |= 2048;
                }
                // Bit 10 is set only when GetAerationLevel() is non-negative and the mark has aeration count.
                bool flag3 = gameData.GetAerationLevel() >= 0 && mark.GetAerationCount() > 0;
                if (flag3)
                {
                    num |= 1024;
                }
                this.hits.Add(num);
                this.SetHitCount(this.GetHitCount() + 1);
            }
        }

        public void Flush()
        {
            // Called repeatedly; the strategy decides from the clock whether this call sends
            // anything.
            this.strategy.Submit(this.hits);
        }

        /// <summary>
        /// The round ends: the hits not sent yet go at once.
        /// </summary>
        public void End()
        {
            // In bubble mode this reaches the base End, which does nothing.
            this.strategy.End(this.hits);
        }

        public override string ToString()
        {
            // Counts only hits still in the list, since sent batches are cleared. The kind field
            // (bits 4–7) indexes a three-slot array, so every recorded kind must be 0, 1 or 2.
            int[] array = new int[3];
            foreach (short hit in this.hits)
            {
                array[(hit >> 4 & 15)]++;
            }
            return string.Format("counts=(HitOnce:{0}, HitTwice:{1}, HitLong:{2})", array[0], array[1], array[2]);
        }

        /// <summary>
        /// Segments are 384 ticks long, counted from ChartConfig.firstBarPosition. Example: with firstBarPosition 0, position
        /// 800 is segment 2.
        /// </summary>
        public static int GetSegmentIndex(int position)
        {
            // Integer division truncates toward zero, so positions up to 383 ticks before
            // firstBarPosition also give segment 0.
            return (position - ChartConfig.firstBarPosition) / 384;
        }

        public double GetAccuracy()
        {
            double num = 0.0;
            bool flag = GameData.GetLocal() == null;
            double result;
            if (flag)
            {
                result = 0.0;
            }
            else
            {
                // Uses only the first four judge counts: the result is their weighted sum divided
                // by ten times their total. Example: if every counted judgment had weight 10, the
                // result is 1.0. With no judgments the sum stays 0, so 0.0 is returned; without
                // local GameData the result is also 0.0.
                int[] array = GameData.GetLocal().GetJudgeCounts();
                int num2 = 0;
                for (int i = 0; i != 4; i++)
                {
                    num2 += array[i];
                    num += array[i] * (int)JudgeWeight.GetWeight((JudgeType)i);
                }
                bool flag2 = num2 > 0;
                if (flag2)
                {
                    num /= (double)((float)num2 * 10f);
                }
                result = num;
            }
            return result;
        }

        public int GetHitCount()
        {
            return this.hitCount;
        }

        private void SetHitCount(int value)
        {
            this.hitCount = value;
        }

        /// <summary>
        /// Judges one bubble per note. Each note mark gives a judge center 288 ticks after its
        /// position, and the processor's limits set a window around that center. A bubble ends when
        /// Space is pressed (or autoplay reaches the center) inside the window, or times out once
        /// the clock reaches the window end. Either way, the next center is then loaded.
        /// </summary>
        private class BubbleHitStrategy : HitStrategy
        {
            /// <summary>
            /// These start at int.MaxValue, so no window is open until AdvanceJudgeCenter loads the
            /// first center.
            /// </summary>
            private int judgeCenter = int.MaxValue;

            private int windowStart = int.MaxValue;

            private int windowEnd = int.MaxValue;

            private IEnumerator<int> judgeCenters;

            private IEnumerator<int> shadowPositions;

            private int bubbleCount;

            private Action<List<short>, bool> submitAction;

            public BubbleHitStrategy()
            {
                this.judgeCenters = this.EnumerateJudgeCenters().GetEnumerator();
                this.shadowPositions = this.EnumerateShadowPositions().GetEnumerator();
                // The first AdvanceJudgeCenter and the first MoveNext on the shadow enumerator
                // make each Current valid before Submit reads it.
                this.AdvanceJudgeCenter();
                this.shadowPositions.MoveNext();
                this.SelectSubmitAction();
            }

            private void SelectSubmitAction()
            {
                // When ChartSession.GetInstance().IsLocal() is true, bubbles are finished locally and nothing is sent to the
                // server.
                bool flag = ChartSession.GetInstance().IsLocal();
                if (flag)
                {
                    this.submitAction = new Action<List<short>, bool>(this.FinishBubbleLocal);
                }
                else
                {
                    this.submitAction = new Action<List<short>, bool>(this.FinishBubble);
                }
            }

            public override void Submit(List<short> notes)
            {
                GameClock clock = GameClock.GetInstance();
                int position = clock.DeltaTime;
                // Sends side shadows at most once per call. Example: a note at 1000 has its center
                // at 1288 and its shadow at 1160, so at clock 1160 shadows are sent for 1288,
                // which is the center.
                bool flag = position >= this.shadowPositions.Current;
                if (flag)
                {
                    LocalPlayer localPlayer = LocalPlayer.GetInstance();
                    localPlayer.SendSideShadows(position + 128);
                    this.shadowPositions.MoveNext();
                }
                // The timeout is tested first, so once the window end is reached, a press in the
                // same call still counts as a timeout. Before windowStart, nothing happens.
                bool flag2 = position >= this.windowEnd;
                if (flag2)
                {
                    this.submitAction(notes, true);
                }
                else
                {
                    bool flag4 = position >= this.windowStart;
                    if (flag4)
                    {
                        // Space is read through Unity's input; autoplay stands in for the press
                        // once the clock reaches the center.
                        bool flag5 = UnityEngine.Input.GetButtonDown("Space") || this.IsAutoHit(position);
                        if (flag5)
                        {
                            this.submitAction(notes, false);
                        }
                    }
                }
            }

            private void FinishBubble(List<short> notes, bool isTimeOut)
            {
                MBStarResource instance = MBStarResource.Instance;
                GameData gameData = GameData.GetLocal();
                // A timeout keeps Miss, clears the bubbles and resets the stage index to 0. A
                // press fires the bubbles and judges the timing against the center.
                JudgeType judgeType = JudgeType.Miss;
                bool flag = !isTimeOut;
                if (flag)
                {
                    LocalPlayer localPlayer = LocalPlayer.GetInstance();
                    instance.FireAllBubbles(localPlayer);
                    judgeType = this.Judge();
                }
                else
                {
                    instance.ClearAllBubbles();
                    (gameData as ModeActorBase).SetStageIndex(0);
                }
                this.SendBubbleResult(notes, judgeType);
                // The cast relies on HitClipBubbleType sharing JudgeType's numbering.
                MBStarResource.HitClipBubbleType hitType = (MBStarResource.HitClipBubbleType)judgeType;
                instance.PlayHitClipBubble(hitType);
                this.AdvanceJudgeCenter();
                this.bubbleCount++;
                gameData.RefreshHud();
            }

            private void SendBubbleResult(List<short> notes, JudgeType finalJudge)
            {
                LANRAREL.BubbleKeyNormal bubbleKeyNormal = new LANRAREL.BubbleKeyNormal();
                bubbleKeyNormal.notes.AddRange(notes);
                bubbleKeyNormal.finalperf = (byte)JudgeWeight.GetWeight(finalJudge);
                CommandSender.Send(bubbleKeyNormal);
                // The shared hit list is cleared only after its codes have been added to the
                // message.
                notes.Clear();
            }

            private void FinishBubbleLocal(List<short> notes, bool isTimeOut)
            {
                TutorialGuide controller = ChartSession.GetInstance().GetTutorial();
                // While the controller reports IsShowingCue() true, the bubble is skipped with no effects,
                // but the judge center still advances so the window does not stall.
                bool flag = controller != null && controller.IsShowingCue();
                if (!flag)
                {
                    MBStarResource instance = MBStarResource.Instance;
                    GameData gameData = GameData.GetLocal();
                    JudgeType judgeType = JudgeType.Miss;
                    bool flag2 = !isTimeOut;
                    if (flag2)
                    {
                        LocalPlayer localPlayer = LocalPlayer.GetInstance();
                        instance.FireAllBubbles(localPlayer);
                        judgeType = this.Judge();
                    }
                    else
                    {
                        instance.ClearAllBubbles();
                        (gameData as ModeActorBase).SetStageIndex(0);
                    }
                    MBStarResource.HitClipBubbleType hitType = (MBStarResource.HitClipBubbleType)judgeType;
                    instance.PlayHitClipBubble(hitType);
                    // Collected hits are dropped instead of sent here. In the skipped branch they
                    // stay in the list and join the next bubble's hits.
                    notes.Clear();
                    gameData.RefreshHud();
                }
                this.AdvanceJudgeCenter();
                this.bubbleCount++;
            }

            private JudgeType Judge()
            {
                // Judging uses the center's position on the hit curve, not the clock at the moment
                // of the press.
                float event_time = HitCurve.GetInstance().GetRelativePos(this.judgeCenter);
                return GameData.GetLocal().Judge(event_time);
            }

            private bool IsAutoHit(int judge_position)
            {
                // This amounts to position >= the current center; with a center at 1288, autoplay
                // hits from clock 1288 on.
                return AutoPlayRules.IsAutoPlayOn() && !(judge_position < this.judgeCenters.Current);
            }

            private void AdvanceJudgeCenter()
            {
                StarDanceProcessor processor = StarDanceProcessor.GetInstance();
                // When no center is left, the window keeps its last values. Example: with
                // LeftLimit -96 and RightLimit 96, center 1288 opens at 1192 and times out at
                // 1384.
                bool flag = this.judgeCenters.MoveNext();
                if (flag)
                {
                    this.judgeCenter = this.judgeCenters.Current;
                    this.windowStart = this.judgeCenter + processor.LeftLimit();
                    this.windowEnd = this.judgeCenter + processor.RightLimit();
                }
                // This only logs when all six tracks are empty; the window is unaffected.
                bool flag2 = processor.TrackOne().Current() == null && processor.TrackTwo().Current() == null && processor.TrackThree().Current() == null && processor.TrackFour().Current() == null && processor.TrackFive().Current() == null && processor.TrackSix().Current() == null;
                if (flag2)
                {
                    Logger.Info("bubble mode, no note anymore!", new object[0]);
                }
            }

            private IEnumerable<int> EnumerateJudgeCenters()
            {
                StarDanceProcessor processor = StarDanceProcessor.GetInstance();
                foreach (ShowTimeMark mark in processor.NoteMarks())
                {
                    int position = (mark as ChartMark).GetPosition();
                    // Center = mark position + 288, so a mark at 1000 gives 1288.
                    int judgeCenter = position + 288;
                    yield return judgeCenter;
                }
                // A final far-off center follows the last note. It sits well below int.MaxValue,
                // so adding small limits stays within int range.
                yield return 1073741823;
                yield break;
            }

            private IEnumerable<int> EnumerateShadowPositions()
            {
                StarDanceProcessor processor = StarDanceProcessor.GetInstance();
                foreach (ShowTimeMark mark in processor.NoteMarks())
                {
                    int position = (mark as ChartMark).GetPosition();
                    int judgeCenter = position + 288;
                    // Shadow = center − 128 = position + 160; Submit sends at that clock for clock
                    // + 128, which is the center.
                    int sideShadowPosition = judgeCenter - 128;
                    yield return sideShadowPosition;
                }
                // After the last note, this value stops any further shadow sends.
                yield return int.MaxValue;
                yield break;
            }
        }

        /// <summary>
        /// Sends the hit list in batches at fixed clock marks: 384, 768, 1152 and so on.
        /// </summary>
        private class KeyStarHitStrategy : HitStrategy
        {
            private const int SubmitInterval = 384;

            private int nextSubmitPosition = SubmitInterval;

            public KeyStarHitStrategy()
            {
            }

            public override void Submit(List<short> notes)
            {
                GameClock clock = GameClock.GetInstance();
                int num = clock.DeltaTime;
                // Sends at most once per call, even when the list is empty, and moves the mark
                // forward by only one interval. After a jump in the clock (say to 900), later
                // calls keep sending until the mark passes the clock.
                bool flag = num >= this.nextSubmitPosition;
                if (flag)
                {
                    this.SendKeyStar(notes);
                    this.nextSubmitPosition += SubmitInterval;
                }
            }

            public override void End(List<short> notes)
            {
                // Unlike Submit, this sends nothing when the remainder is empty.
                if (notes.Count > 0)
                {
                    this.SendKeyStar(notes);
                }
            }

            private void SendKeyStar(List<short> notes)
            {
                // When ChartSession.GetInstance().IsLocal() is true the batch is discarded instead of sent, but still
                // cleared.
                bool flag = !ChartSession.GetInstance().IsLocal();
                if (flag)
                {
                    LANRAREL.KeyStar keyStar = new LANRAREL.KeyStar();
                    keyStar.keygroup.AddRange(notes);
                    CommandSender.Send(keyStar);
                }
                notes.Clear();
            }
        }

        private abstract class HitStrategy
        {
            public abstract void Submit(List<short> notes);

            /// <summary>
            /// The default does nothing, so a strategy that doesn't override it drops its unsent
            /// hits at End.
            /// </summary>
            public virtual void End(List<short> notes)
            {
            }

            protected HitStrategy()
            {
            }
        }
    }
}
