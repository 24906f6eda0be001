using System.Collections.Generic;
using System.Reflection;
using App;
using App.Transforms;
using Data;
using Inventory;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Rpcdata;
using Metadata;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The activity list as the game keeps it: the game is started on the shipped data up to the login
    /// world, which creates the activity manager; the activities' templates are added beside the shipped
    /// ones, and the server's messages go through the message dispatcher as the socket hands them on.
    /// </summary>
    public class ActivityTests : SceneTest
    {
        static readonly MethodInfo AddTemplate = typeof(Template).GetMethod("Add", BindingFlags.NonPublic | BindingFlags.Static);

        readonly List<int> listChanges = new List<int>();
        readonly List<int> rewards = new List<int>();
        ActivityManager manager;

        public ActivityTests()
        {
            Application.dataPath = Assets.Folder;
            DownloadPaths.UpdateUrl = null;
            UIControllerManager.ClearUIController();
            ActiveIO.Close();
            global::Game.CurProgress = 0f;
            new GameObject("Game").AddComponent<global::Game>();
            Until(() => ActivityManager.GetInstance() != null && global::Game.CurProgress == 1f);
            Frames(2);
            manager = ActivityManager.GetInstance();
            manager.Reset();
            manager.RegisterHandlers();
            manager.AddListChangeListener(listChanges.Add);
            manager.AddRewardListener(rewards.Add);
        }

        public override void Dispose()
        {
            manager.RemoveListChangeListener(listChanges.Add);
            manager.RemoveRewardListener(rewards.Add);
            manager.Reset();
            ActiveIO.Close();
            base.Dispose();
        }

        static T Add<T>(int id, int priority, T template) where T : ActivityTemplate
        {
            if (Template.GetValue(id) == null)
            {
                template.id = id;
                template.priority = priority;
                template.name = "activity " + id;
                template.is_visible = true;
                AddTemplate.Invoke(null, new object[] { template });
            }
            return (T)Template.GetValue(id);
        }

        static int Now
        {
            get { return global::Game.Instance.CurrentTimeServer; }
        }

        static ActivityInfo Info(int activityId, int instanceId, bool running)
        {
            return new ActivityInfo { activity_id = activityId, id = instanceId, begin_time = Now - 3600, end_time = running ? Now + 3600 : Now - 60 };
        }

        static void List(params ActivityInfo[] activities)
        {
            ActivityListNotify notify = new ActivityListNotify();
            notify.activities = new RpcDataVector<ActivityInfo>();
            foreach (ActivityInfo info in activities) notify.activities.Add(info);
            MessageDispatcher.SendProtocol(notify);
        }

        List<int> Order()
        {
            return manager.GetActivities().ConvertAll(a => a.Template.id);
        }

        [Fact]
        public void TheListSortsRunningActivitiesFirstByPriorityAndReplaysWhatCameBeforeIt()
        {
            Add(9101, 1, new UpgradeAwardActivityTemplate { levels = new[] { 1, 5, 10 } });
            Add(9102, 5, new ActivityTemplate());
            Add(9103, 9, new ActivityTemplate());
            Add(9104, 5, new ActivityTemplate());
            // The level-up rewards come before the list: nothing holds them yet, so they wait.
            MessageDispatcher.SendCommand(new LevelUpRewardInfoNotify { reward_obtain_mask = 1 });
            MessageDispatcher.SendCommand(new LevelUpRewardObtain_Re { retcode = 0, id = 2 });
            MessageDispatcher.SendCommand(new LevelUpRewardObtain_Re { retcode = 7, id = 1 });

            List(Info(9101, 1, true), Info(9103, 3, false), Info(9102, 2, true), Info(9999, 9, true), Info(9104, 4, true));

            // Running before ended, higher priority first, equals in arrival order; an unknown id is dropped.
            Assert.Equal(new[] { 9102, 9104, 9101, 9103 }, Order());
            Assert.Null(manager.GetActivityById(9999));
            Assert.Equal(new[] { -1 }, listChanges);
            Assert.False(manager.NeedsRefresh);
            UpgradeAwardActivity upgrade = (UpgradeAwardActivity)manager.FindByInstanceId(1);
            Assert.True(upgrade.IsLevelRewardObtained(0));
            Assert.False(upgrade.IsLevelRewardObtained(1));
            Assert.True(upgrade.IsLevelRewardObtained(2));
            Assert.Empty(rewards);

            // An update of the ended one that starts it again moves it to the front and tells the reward
            // listeners; a list that moves nothing does not tell the list listeners again.
            List(Info(9103, 3, true));
            Assert.Equal(new[] { 9103, 9102, 9104, 9101 }, Order());
            Assert.Equal(new[] { 9103 }, rewards);
            Assert.Equal(new[] { -1, -1 }, listChanges);
            List(Info(9101, 1, true));
            Assert.Equal(new[] { 9103, 9102, 9104, 9101 }, Order());
            Assert.Equal(new[] { -1, -1 }, listChanges);
        }

        [Fact]
        public void ChargingEarnsClaimsPerStepAndOnlyASuccessfulClaimSettlesThem()
        {
            Add(9201, 3, new ValueAwardCumulativeActivityTemplate
            {
                value_type = AccumulateValueActivityTemplate.ValueType.Charge,
                value_step = 100,
                award_count_per_step = 3,
                reward_hint = "%activityname%: %awardname%",
                conf = new ActivityAwardConfig { name = "Gem", count = 1, color = 0xffffff, icon = "gem" }
            });
            List(Info(9201, 77, true));
            ValueAwardActivity activity = (ValueAwardActivity)manager.GetActivityById(9201);
            Assert.Equal(ItemData.AwardStatus.a, activity.GetStatus());
            Assert.False(manager.HasClaimable(false));

            // 250 charged, 2 claimed: 3 * (250 / 100) = 6 earned, 4 left, 50 to the next step.
            MessageDispatcher.SendCommand(new ChargeObtainThreeInfoNotify { total_charge = 250, obtain_reward_nums = 2 });
            Assert.Equal(4, activity.IsVisible());
            Assert.Equal(50, activity.IsInTimeRange());
            Assert.Equal(ItemData.AwardStatus.c, activity.GetStatus());
            Assert.Equal(4, activity.GetAwards()[0].shownCount);
            Assert.True(manager.HasClaimable(false));

            // A refused claim changes nothing; a reply for another instance reaches only the listeners.
            rewards.Clear();
            MessageDispatcher.SendCommand(new ActivityObtainReward_Re { retcode = 5, id = 77, index = 0 });
            MessageDispatcher.SendCommand(new ActivityObtainReward_Re { retcode = 0, id = 78, index = 0 });
            Assert.Equal(4, activity.IsVisible());
            Assert.Equal(ItemData.AwardStatus.c, activity.GetStatus());
            Assert.Equal(new[] { 77, 78 }, rewards);

            // The granted claim settles every earned one.
            MessageDispatcher.SendCommand(new ActivityObtainReward_Re { retcode = 0, id = 77, index = 0 });
            Assert.Equal(0, activity.IsVisible());
            Assert.Equal(ItemData.AwardStatus.b, activity.GetStatus());
            Assert.Equal(1, activity.GetAwards()[0].shownCount);
            Assert.False(manager.HasClaimable(false));
            Assert.Contains(9201, rewards);

            // A refused charge reply keeps the counts; a granted one with more charged earns again.
            MessageDispatcher.SendCommand(new ChargeObtainThreeGet_Re { retcode = 1, total_charge = 1000, obtain_reward_nums = 0 });
            Assert.Equal(0, activity.IsVisible());
            MessageDispatcher.SendCommand(new ChargeObtainThreeGet_Re { retcode = 0, total_charge = 300, obtain_reward_nums = 7 });
            Assert.Equal(2, activity.IsVisible());
            Assert.Equal(100, activity.IsInTimeRange());
            Assert.Equal(ItemData.AwardStatus.c, activity.GetStatus());
        }

        [Fact]
        public void TheOpenServerDetailMakesItsActivityAndMarksEachStagesAwards()
        {
            ActivityAwardConfig gem = new ActivityAwardConfig { name = "Gem", count = 1 };
            StartServerActivityTemplate.Stage stage = new StartServerActivityTemplate.Stage { normalAward = gem, eliteAward = gem };
            Add(9401, 2, new StartServerActivityTemplate { reward_hint = "", stages = new[] { stage, stage, stage } });
            // Day 2 (from 1): stage 0 both finished, its normal one claimed; stage 1 normal finished.
            ActivityOpenServerDetailNotify notify = new ActivityOpenServerDetailNotify { activity_id = 9401, id = 55, day = 2 };
            notify.info.finish_progress.AddRange(new long[] { 10, 20, 0 });
            notify.info.finish_mask = 0x7;
            notify.info.obtain_reward_mask = 0x1;
            MessageDispatcher.SendCommand(notify);

            StartServerActivity activity = (StartServerActivity)manager.FindByInstanceId(55);
            Assert.Same(activity, manager.GetActivityById(9401));
            Assert.Equal(1, activity.IsInTimeRange());
            Assert.Equal(new[] { ItemData.AwardStatus.b, ItemData.AwardStatus.c }, activity.GetStageAwards(0).ConvertAll(a => a.status));
            Assert.Equal(new[] { ItemData.AwardStatus.c, ItemData.AwardStatus.a }, activity.GetStageAwards(1).ConvertAll(a => a.status));
            Assert.Equal(ItemData.AwardStatus.c, activity.GetStatus());
            // The server gave it no time range yet, so nothing counts as claimable.
            Assert.False(manager.HasClaimable(true));

            // A refused claim keeps the award; a granted one (stage 1 normal is index 2) marks it claimed.
            MessageDispatcher.SendCommand(new OpenServerObtainReward_Re { retcode = 4, id = 2 });
            Assert.Equal(ItemData.AwardStatus.c, activity.GetStageAwards(1)[0].status);
            MessageDispatcher.SendCommand(new OpenServerObtainReward_Re { retcode = 0, id = 2 });
            Assert.Equal(new[] { ItemData.AwardStatus.b, ItemData.AwardStatus.a }, activity.GetStageAwards(1).ConvertAll(a => a.status));
            Assert.Equal(ItemData.AwardStatus.a, activity.GetStatus());
            Assert.Equal(ItemData.AwardStatus.c, activity.GetStageAwards(0)[1].status);
        }

        [Fact]
        public void AtMostTheNewestElevenOfAKindWaitForTheList()
        {
            Add(9301, 1, new UpgradeAwardActivityTemplate { levels = new[] { 1 } });
            // 120 granted rewards before the list: at the hundredth the queue keeps the newest 11 (ids 89
            // to 99), then 100 to 119 join them.
            for (int id = 0; id < 120; id++)
                MessageDispatcher.SendCommand(new LevelUpRewardObtain_Re { retcode = 0, id = id });
            List(Info(9301, 1, true));
            UpgradeAwardActivity upgrade = (UpgradeAwardActivity)manager.GetActivityById(9301);
            for (int bit = 0; bit < 64; bit++)
                Assert.Equal(bit >= 89 - 64 && bit <= 119 - 64, upgrade.IsLevelRewardObtained(bit));
        }
    }
}
