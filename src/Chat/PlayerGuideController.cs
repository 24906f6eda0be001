namespace Chat
{
    using Data;

    /// <summary>
    /// The player guide's controller.
    /// </summary>
    public class PlayerGuideController : UIControllerBase
    {
        public PlayerGuideController(string name) : base(name)
        {
        }
    }
}
