namespace Chat
{
    using Data;

    /// <summary>
    /// The covered-select screen's controller.
    /// </summary>
    public class CoveredSelectController : UIControllerBase
    {
        public CoveredSelectController(string name) : base(name)
        {
        }
    }
}
