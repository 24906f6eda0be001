namespace Chat
{
    using Data;

    /// <summary>
    /// The star tutorial's controller.
    /// </summary>
    public class StarTutorialController : UIControllerBase
    {
        public StarTutorialController(string name) : base(name)
        {
        }
    }
}
