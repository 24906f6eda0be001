// Stand-in for the game server: the career. A stage chosen in a room (StageSelect) makes the room a career stage
// (type 2, the single stage's zone, South; 3, West, for a multi stage), told to every member as the room's notice,
// and starts the stage's dance: the role who chose it dances alone in a single stage.
using LANRAREL;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>The room types (the client's zones) of a single and of a multi career stage.</summary>
        public const int SingleStage = 2, MultiStage = 3;

        private void AddCareerAnswers()
        {
            Answer<StageSelect>(StageSelect.COMMAND_TYPE, OnStageSelect);
        }

        private void OnStageSelect(Session session, StageSelect request)
        {
            Role role = session.Role;
            Room room = role == null ? null : role.Room;
            if (room == null)
            {
                return;
            }
            room.Type = request.isMultiStage == 1 ? MultiStage : SingleStage;
            Notify(room);
            StartDance(room, request.isMultiStage == 1 ? null : role);
        }
    }
}
