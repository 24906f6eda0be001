using System.Collections.Generic;
using Data;
using Inventory;

namespace App
{
    /// <summary>
    /// One dancer's play of the round: the cue of the last judged hit, the count of each judgement,
    /// the combo (the stage index) and the hits and misses. The rules judge the local player's
    /// hits through it.
    /// </summary>
    public class GameData : ModeActorBase
    {
        private int[] judgeCounts = new int[4];

        private bool inShowTime;

        public GameData(long roleId, Metadata.Gender gender) : base(roleId, gender)
        {
        }

        /// <summary>
        /// The local player's play, or null when there is no local player.
        /// </summary>
        public static GameData GetLocal()
        {
            return DanceDataManager.Instance().GetLocal();
        }

        public override bool IsPlayable()
        {
            return AutoPlayRules.GetCurrent() != null && !IsComplete() && !IsPaused();
        }

        public override bool IsComplete()
        {
            return AutoPlayRules.GetCurrent() != null && AutoPlayRules.GetCurrent().IsFinished();
        }

        /// <summary>
        /// Every judged note was missed.
        /// </summary>
        public override bool IsFailed()
        {
            return GetMissCount() > 0 && GetHitCount() == 0;
        }

        /// <summary>
        /// Judging rests during a show time.
        /// </summary>
        public override bool IsPaused()
        {
            return inShowTime;
        }

        public void SetShowTime(bool value)
        {
            inShowTime = value;
        }

        /// <summary>
        /// Takes the cue of a hit from its timing.
        /// </summary>
        public void TakeCue(NoteJudge.JudgeInfo info)
        {
            SetPrimaryCue(MBVosPanel.GetVosGrade(info.timing));
        }

        /// <summary>
        /// Counts a judgement: a miss breaks the combo, any other raises it.
        /// </summary>
        public void CountJudgement(JudgeType type)
        {
            judgeCounts[(int)type]++;
            if (type == JudgeType.Miss)
            {
                SetStageIndex(0);
                SetMissCount(GetMissCount() + 1);
            }
            else
            {
                SetStageIndex(GetStageIndex() + 1);
                SetHitCount(GetHitCount() + 1);
            }
        }

        /// <summary>
        /// Judges a hit at a timing offset, counts it and gives its judgement.
        /// </summary>
        public JudgeType Judge(float time)
        {
            SetPrimaryCue(MBVosPanel.GetVosGrade(time));
            JudgeType type = MBVosPanel.GetJudgeType(GetPrimaryCue());
            CountJudgement(type);
            return type;
        }

        /// <summary>
        /// Counts a key-lane judgement at a timing offset; a missed note is a miss whatever the
        /// timing.
        /// </summary>
        public void JudgeKeyLane(float time, Inventory.JudgeState.Grade grade)
        {
            SetPrimaryCue(MBVosPanel.GetVosGrade(time));
            CountJudgement(grade == Inventory.JudgeState.Grade.Miss ? JudgeType.Miss : MBVosPanel.GetJudgeType(GetPrimaryCue()));
        }

        /// <summary>
        /// The count of each judgement, indexed by JudgeType.
        /// </summary>
        public int[] GetJudgeCounts()
        {
            return judgeCounts;
        }

        /// <summary>
        /// The aeration level reached, -1 when none.
        /// </summary>
        public int GetAerationLevel()
        {
            return GetCurrentLane();
        }

        /// <summary>
        /// The judge windows of the round, from the star rules' config.
        /// </summary>
        public Metadata.JudgeSection[] GetJudgeSections()
        {
            return Metadata.Config.Item<Metadata.StarDanceProcessorConfig>().JudgeSections;
        }

        /// <summary>
        /// Shows the combo and the score reached on the room's HUD.
        /// </summary>
        public void RefreshHud()
        {
            Chat.PlayRoomController playRoom = UIControllerProvider.GetPlayRoomController();
            playRoom.UpdateComboNum(GetStageIndex());
            playRoom.RefreshSelfScore();
        }
    }
}
