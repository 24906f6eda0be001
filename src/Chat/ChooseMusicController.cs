namespace Chat
{
    using Data;

    /// <summary>
    /// The music choice screen's controller.
    /// </summary>
    public class ChooseMusicController : UIControllerBase
    {
        public ChooseMusicController(string name) : base(name)
        {
        }
    }
}
