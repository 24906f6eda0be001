using System.Collections.Generic;
using App.Avatars;

namespace App
{
    /// <summary>
    /// The dancers' plays of the round, by role id; the local player's is made when first asked
    /// for.
    /// </summary>
    public class DanceDataManager
    {
        private static DanceDataManager instance = new DanceDataManager();

        private Dictionary<long, GameData> actors = new Dictionary<long, GameData>();

        public static DanceDataManager Instance()
        {
            return instance;
        }


        /// <summary>
        /// A new round begins: the plays of the last one are forgotten.
        /// </summary>
        public void Clear()
        {
            actors.Clear();
        }

        /// <summary>
        /// The play of a dancer, or null when he has none.
        /// </summary>
        public ModeActorBase GetActor(long roleId)
        {
            GameData data;
            actors.TryGetValue(roleId, out data);
            return data;
        }

        /// <summary>
        /// The local player's play, or null when there is no local player.
        /// </summary>
        public GameData GetLocal()
        {
            LocalPlayer local = LocalPlayer.GetInstance();
            if (local == null)
            {
                return null;
            }
            GameData data;
            if (!actors.TryGetValue(local.GetRoleId(), out data))
            {
                data = new GameData(local.GetRoleId(), local.GetGender());
                actors.Add(local.GetRoleId(), data);
            }
            return data;
        }

        /// <summary>
        /// A show time starts: judging rests.
        /// </summary>
        public void BeginShowTime()
        {
            foreach (GameData data in actors.Values)
            {
                data.SetShowTime(true);
            }
        }

        /// <summary>
        /// The show time ends: judging goes on.
        /// </summary>
        public void EndShowTime()
        {
            foreach (GameData data in actors.Values)
            {
                data.SetShowTime(false);
            }
        }
    }
}
