using System.Collections.Generic;
using App;

namespace Data
{
    /// <summary>
    /// The waiting room's controller, kept under "UIWaitingRoomController": it holds the room's joystick
    /// once that dialog registers, the checks by which the screens that open over the room (personal
    /// info, rank) tell whether they are showing, and the wedding's total of blessings.
    /// </summary>
    public class WaitingRoomController : UIControllerBase
    {
        /// <summary>
        /// The visibility checks of the screens that open over the room; each screen adds its own once.
        /// </summary>
        public List<UIComponentLoader.ActionItem> eer = new List<UIComponentLoader.ActionItem>();

        private UIWaitingRoomJoyStick _joyStick;

        private int _curTtlBless;

        public WaitingRoomController(string name) : base(name)
        {
        }

        public void Register(UIWaitingRoomJoyStick joyStick)
        {
            _joyStick = joyStick;
        }

        /// <summary>
        /// A blessing arrived: the room's total becomes the given count.
        /// </summary>
        public void RefreshCurTtlBless(int totalBless)
        {
            _curTtlBless = totalBless;
        }

        /// <summary>
        /// The player leaves the room for the hall: the room's joystick and blessing total are dropped.
        /// </summary>
        public void G()
        {
            _joyStick = null;
            _curTtlBless = 0;
        }
    }
}
