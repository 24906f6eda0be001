// Stand-in for the game server: the activities. The list holds every activity template shipped
// (assets/metadata/templates/all.json), running from a day before the request to a week after it; each kind's
// notice follows it, and its claims are answered from the role's state.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using LANRAREL;
using LANRAREL.Rpcdata;
using Metadata;

namespace GameServer
{
    public partial class Server
    {
        private void AddActivitiesAnswers()
        {
            Answer<ActivityGetList>(ActivityGetList.PROTOCOL_TYPE, OnActivityGetList);
            Answer<WebTouchGetReward>(WebTouchGetReward.COMMAND_TYPE, OnWebTouchGetReward);
            Answer<LevelUpRewardObtain>(LevelUpRewardObtain.COMMAND_TYPE, OnLevelUpRewardObtain);
        }

        /// <summary>The retcode of a second claim of the web-touch gift: the text of system message 7001.</summary>
        public const int AlreadyClaimed = 7001;

        /// <summary>The game coins the award of a level reached gives.</summary>
        public const int LevelAwardCoins = 100;

        /// <summary>The shipped activity templates: their ids by template type.</summary>
        private static IEnumerable<KeyValuePair<int, string>> ActivityTemplates()
        {
            foreach (KeyValuePair<int, JsonElement> template in templates)
            {
                string type = template.Value.GetProperty("type").GetString();
                if (type.EndsWith("ActivityTemplate"))
                {
                    yield return new KeyValuePair<int, string>(template.Key, type);
                }
            }
        }

        /// <summary>The id of the shipped activity of that template type; 0 when none is shipped.</summary>
        private static int ActivityOf(string type)
        {
            return ActivityTemplates().FirstOrDefault(activity => activity.Value == type).Key;
        }

        private void OnActivityGetList(Session session, ActivityGetList request)
        {
            ActivityListNotify list = new ActivityListNotify();
            int now = Now();
            foreach (KeyValuePair<int, string> activity in ActivityTemplates())
            {
                list.activities.Add(new ActivityInfo { activity_id = activity.Key, id = activity.Key, begin_time = now - 86400, end_time = now + 7 * 86400 });
            }
            session.Send(list);
            int webTouch = ActivityOf("WebTouchTrialActivityTemplate");
            if (webTouch != 0 && !session.Role.ClaimedActivities.Contains(webTouch))
            {
                session.Send(new WebTouchRewardNotify { roleid = session.Role.Id });
            }
            if (ActivityOf("UpgradeAwardActivityTemplate") != 0)
            {
                session.Send(new LevelUpRewardInfoNotify { reward_obtain_mask = session.Role.LevelAwards });
            }
        }

        /// <summary>The web-touch award, once a role: the game coins its template's award counts; a second claim is refused.</summary>
        private void OnWebTouchGetReward(Session session, WebTouchGetReward request)
        {
            int webTouch = ActivityOf("WebTouchTrialActivityTemplate");
            if (webTouch == 0 || !session.Role.ClaimedActivities.Add(webTouch))
            {
                session.Send(new WebTouchGetReward_Re { retcode = AlreadyClaimed });
                return;
            }
            session.Role.Earn((int)MoneyType.GameCoin, templates[webTouch].GetProperty("award").GetProperty("count").GetInt32());
            session.Send(new WebTouchGetReward_Re { retcode = 0 });
            SendMoney(session);
        }

        /// <summary>The award of the level at that index of the level-up activity, once the role reached it: its coins, once.</summary>
        private void OnLevelUpRewardObtain(Session session, LevelUpRewardObtain request)
        {
            List<int> levels = TemplateInts(ActivityOf("UpgradeAwardActivityTemplate"), "levels");
            bool ok = request.id >= 0 && request.id < levels.Count && session.Role.Level >= levels[request.id] && (session.Role.LevelAwards & (1L << request.id)) == 0;
            if (ok)
            {
                session.Role.LevelAwards |= 1L << request.id;
                session.Role.Earn((int)MoneyType.GameCoin, LevelAwardCoins);
            }
            session.Send(new LevelUpRewardObtain_Re { retcode = ok ? 0 : Failed, id = request.id });
            if (ok)
            {
                SendMoney(session);
            }
        }
    }
}
