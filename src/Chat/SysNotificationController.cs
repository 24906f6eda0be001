namespace Chat
{
    using Data;

    /// <summary>
    /// The system notification screen's controller.
    /// </summary>
    public class SysNotificationController : UIControllerBase
    {
        public SysNotificationController(string name) : base(name)
        {
        }
    }
}
