// Stand-in for the game server: a dance's result. Each dancer's hits (KeyStar, the key lanes' KeyRhythm) add up to its score, each judged
// note weighing what the client's JudgeWeight gives its judgement; when the music of every dancer of the room
// ended (MusicEnd), every member hears the dancers' scores, the highest first, and the scores start again.
using System.Collections.Generic;
using System.Linq;
using LANRAREL;
using LANRAREL.Rpcdata;

namespace GameServer
{
    public partial class Server
    {
        private void AddScoreAnswers()
        {
            Answer<KeyStar>(KeyStar.COMMAND_TYPE, OnKeyStar);
            Answer<KeyRhythm>(KeyRhythm.COMMAND_TYPE, OnKeyRhythm);
            Answer<MusicEnd>(MusicEnd.COMMAND_TYPE, OnMusicEnd);
        }

        /// <summary>What a hit scores: the weight of its judgement, which its cue (the low four bits) gives as the
        /// client's MBVosPanel.GetJudgeType does (the Offset values Eleventh 10, Fifth 4, Seventh 6, Ninth 8,
        /// Third 2).</summary>
        public static int ScoreOf(short hit)
        {
            switch (hit & 15)
            {
                case 10:
                    return JudgeWeight.GetWeight(JudgeType.Perfect);
                case 4:
                case 6:
                case 8:
                    return JudgeWeight.GetWeight(JudgeType.Cool);
                case 2:
                    return JudgeWeight.GetWeight(JudgeType.Bad);
                default:
                    return JudgeWeight.GetWeight(JudgeType.Miss);
            }
        }

        private void OnKeyStar(Session session, KeyStar request)
        {
            AddHits(session.Role, request.keygroup);
        }

        private void OnKeyRhythm(Session session, KeyRhythm request)
        {
            AddHits(session.Role, request.keygroup.Select(hit => (short)hit));
        }

        private static void AddHits(Role role, IEnumerable<short> hits)
        {
            if (role == null)
            {
                return;
            }
            foreach (short hit in hits)
            {
                role.Score += ScoreOf(hit);
            }
        }

        private void OnMusicEnd(Session session, MusicEnd request)
        {
            Role role = session.Role;
            if (role == null || role.Room == null)
            {
                return;
            }
            role.MusicEnded = true;
            Room room = role.Room;
            // The dancers of its start that are still in the room.
            List<Role> dancers = room.Dancers.FindAll(dancer => dancer.Room == room);
            if (dancers.Exists(dancer => !dancer.MusicEnded))
            {
                return;
            }
            dancers.Sort((a, b) => b.Score.CompareTo(a.Score));
            MusicEnd result = new MusicEnd();
            foreach (Role dancer in dancers)
            {
                result.scores.Add(new PlayerDanceScore { roleid = dancer.Id, score = dancer.Score });
                dancer.Score = 0;
                dancer.MusicEnded = false;
            }
            SendToRoom(room, null, result);
            dancers.ForEach(EndRound);
        }
    }
}
