namespace Chat
{
    using Data;

    /// <summary>
    /// The start-server activity screen's controller.
    /// </summary>
    public class StartServerActivityController : UIControllerBase
    {
        public StartServerActivityController(string name) : base(name)
        {
        }
    }
}
