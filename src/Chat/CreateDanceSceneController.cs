namespace Chat
{
    using Data;

    /// <summary>
    /// The dance scene creation screen's controller.
    /// </summary>
    public class CreateDanceSceneController : UIControllerBase
    {
        public CreateDanceSceneController(string name) : base(name)
        {
        }
    }
}
