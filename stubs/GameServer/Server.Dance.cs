// Stand-in for the game server: a room's dance. The owner's start (RoomOperate, oper 4) sends every member the
// dance's start, with the room's song, mode and scene, a random seed and the dancers (the owner and the members
// who are ready), then the countdown before the music.
using System;
using LANRAREL;
using LANRAREL.Rpcdata;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>Seconds from the dance's start to its music.</summary>
        public const int Countdown = 3;

        /// <summary>The shipped song whose chart holds key lanes (GameMode.VOSNormal4Key, 1); the others' hold stars.</summary>
        public const int KeyLaneSong = 2;

        /// <summary>The song of a room that has none chosen: the first of its mode's, 2 for the key lanes, else 1.</summary>
        public static int SongOf(Room room)
        {
            return room.MusicId != 0 ? room.MusicId : room.Mode == 1 ? KeyLaneSong : 1;
        }

        /// <summary>Whether the room's mode plays the chart of its chosen song.</summary>
        public static bool Plays(Room room)
        {
            return room.MusicId == 0 || (room.MusicId == KeyLaneSong) == (room.Mode == 1);
        }

        private readonly Random seeds = new Random();

        /// <summary>Starts the room's dance for every member; its dancers are the one given (a career stage played
        /// alone), else the owner and the members who are ready.</summary>
        public void StartDance(Room room, Role alone = null)
        {
            DanceStart start = new DanceStart { dancetype = room.Type, musicid = SongOf(room), mode = room.Mode, scene = room.Scene, seed = seeds.Next() };
            room.Dancers.Clear();
            room.Dancers.AddRange(room.Members.FindAll(role => alone == null ? role == room.Owner || role.Ready == 1 : role == alone));
            foreach (Role role in room.Dancers)
            {
                start.players.Add(new DanceRoleInfo { roleid = role.Id });
            }
            SendToRoom(room, null, start);
            SendToRoom(room, null, new DanceSync { sec = Countdown });
        }
    }
}
