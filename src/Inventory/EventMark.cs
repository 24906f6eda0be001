/*
 * A chart mark that runs a begin/end pair over its time span as a three-state machine. Repeated
 * calls to its hidden GetLength drive the machine, and once the mark finishes it advances its
 * owning group.
 */
using App;
using App.Avatars;

namespace Inventory
{
    internal class EventMark : ChartMark
    {
        public enum EventState
        {
            Waiting,
            Active,
            Finished
        }

        private EventMark.EventState state;

        public EventMark()
        {
        }

        /// <summary>
        /// Acts as a per-tick update: the result is the state change, not a length. Example: a mark
        /// at position 100 with length 50 begins once the clock reaches 100 and ends at 151,
        /// because the end test is strict.
        /// </summary>
        public new void GetLength()
        {
            GameClock clock = GameClock.GetInstance();
            int num = clock.DeltaTime;
            switch (this.GetEndPosition())
            {
                case EventMark.EventState.Waiting:
                    if (num >= base.GetPosition())
                    {
                        this.BeginEvent();
                        this.SetState(EventMark.EventState.Active);
                    }
                    break;
                case EventMark.EventState.Active:
                    if (num > base.GetPosition() + base.GetLength())
                    {
                        this.EndEvent();
                        this.SetState(EventMark.EventState.Finished);
                        // The owning group must be a TreeGroup, or the as cast gives null and
                        // Advance throws.
                        TreeGroup group = base.GetGroup() as TreeGroup;
                        group.Advance();
                    }
                    break;
            }
        }

        private void BeginEvent()
        {
            PlayRoomWorld world = PlayRoomWorld.Current();
            if (world != null)
            {
            }
        }

        private void EndEvent()
        {
            PlayRoomWorld world = PlayRoomWorld.Current();
            if (world != null)
            {
            }
        }

        public new EventMark.EventState GetEndPosition()
        {
            return this.state;
        }

        private void SetState(EventMark.EventState value)
        {
            this.state = value;
        }
    }
}
