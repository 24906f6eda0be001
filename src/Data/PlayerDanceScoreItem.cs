/*
 * Holds one dance score record together with the player record and actor found by the score's role
 * id. These are looked up in the constructor.
 */
using App;
using App.Avatars;
using LANRAREL;
using Text = UnityEngine.UI.Text;
using UnityEngine;
using UnityEngine.UI;
using Rpcdata = LANRAREL.Rpcdata;

namespace Data
{
    public class PlayerDanceScoreItem : RefreshableGroup
    {
        public PlayerRecord Role;
        public ModeActorBase RoleDetail;
        public Rpcdata.PlayerDanceScore Score;
        public bool IsVisible;
        public bool IsChecked;

        public PlayerDanceScoreItem(Rpcdata.PlayerDanceScore score)
        {
            // Both lookups use the same role id and run only once, here.
            Role = RoleRoster.Instance().FindPlayer(score.roleid);
            RoleDetail = DanceDataManager.Instance().GetActor(score.roleid);
            Score = score;
        }
    }
}
