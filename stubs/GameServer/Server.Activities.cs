// Stand-in for the game server: the activities. The list holds every activity template shipped
// (assets/metadata/templates/all.json), running from a day before the request to a week after it; each kind's
// notice follows it, and its claims are answered from the role's state.
using System.Collections.Generic;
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

        private void OnActivityGetList(Session session, ActivityGetList request)
        {
            ActivityListNotify list = new ActivityListNotify();
            foreach (KeyValuePair<int, string> activity in ActivityTemplates())
            {
                list.activities.Add(new ActivityInfo { activity_id = activity.Key, id = activity.Key, begin_time = Now() - 86400, end_time = Now() + 7 * 86400 });
            }
            session.Send(list);
            foreach (KeyValuePair<int, string> activity in ActivityTemplates())
            {
                if (activity.Value == "WebTouchTrialActivityTemplate" && !session.Role.ClaimedActivities.Contains(activity.Key))
                {
                    session.Send(new WebTouchRewardNotify { roleid = session.Role.Id });
                }
                if (activity.Value == "UpgradeAwardActivityTemplate")
                {
                    session.Send(new LevelUpRewardInfoNotify { reward_obtain_mask = session.Role.LevelAwards });
                }
            }
        }

        /// <summary>The web-touch award, once a role: the game coins its template's award counts; a second claim is refused.</summary>
        private void OnWebTouchGetReward(Session session, WebTouchGetReward request)
        {
            foreach (KeyValuePair<int, string> activity in ActivityTemplates())
            {
                if (activity.Value != "WebTouchTrialActivityTemplate" || !session.Role.ClaimedActivities.Add(activity.Key))
                {
                    continue;
                }
                int coins = templates[activity.Key].GetProperty("award").GetProperty("count").GetInt32();
                session.Role.Money[(int)MoneyType.GameCoin] = session.Role.GetMoney((int)MoneyType.GameCoin) + coins;
                session.Send(new WebTouchGetReward_Re { retcode = 0 });
                SendMoney(session);
                return;
            }
            session.Send(new WebTouchGetReward_Re { retcode = AlreadyClaimed });
        }

        /// <summary>The award of the level at that index of the level-up activity, once the role reached it: its coins, once.</summary>
        private void OnLevelUpRewardObtain(Session session, LevelUpRewardObtain request)
        {
            bool ok = false;
            foreach (KeyValuePair<int, string> activity in ActivityTemplates())
            {
                List<int> levels = TemplateInts(activity.Key, "levels");
                if (activity.Value == "UpgradeAwardActivityTemplate" && request.id >= 0 && request.id < levels.Count
                    && session.Role.Level >= levels[request.id] && (session.Role.LevelAwards & (1L << request.id)) == 0)
                {
                    session.Role.LevelAwards |= 1L << request.id;
                    session.Role.Money[(int)MoneyType.GameCoin] = session.Role.GetMoney((int)MoneyType.GameCoin) + LevelAwardCoins;
                    ok = true;
                    break;
                }
            }
            session.Send(new LevelUpRewardObtain_Re { retcode = ok ? 0 : Failed, id = request.id });
            if (ok)
            {
                SendMoney(session);
            }
        }
    }
}
