/*
 * Forwards show and hide requests to the waiting hint controller through one shared instance,
 * looking it up on every call and doing nothing when none is registered.
 */
using Data;

namespace Chat
{
    /// <summary>
    /// Shows and hides the connecting hint through its controller.
    /// </summary>
    public class WaitingTip
    {
        private static WaitingTip _instance = new WaitingTip();

        public static WaitingTip GetInstance()
        {
            return _instance;
        }

        public void Show(string hintText)
        {
            WaitingHintController controller = _GetController();
            if (controller != null)
            {
                controller.Show(hintText);
            }
        }

        public void Hide()
        {
            WaitingHintController controller = _GetController();
            if (controller != null)
            {
                controller.Hide();
            }
        }

        private static WaitingHintController _GetController()
        {
            // A plain lookup, not the provider's creating getter, so nothing shows before that
            // controller exists.
            return UIControllerManager.GetUIController<WaitingHintController>("UIWaitingHintController");
        }
    }
}
