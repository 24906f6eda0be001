namespace Chat
{
  public partial class MainMenuController
  {
    /// <summary>
    /// The Share menu item: the game is shared through the platform account.
    /// </summary>
    private static void OnShare(object context)
    {
      ApiManager.PlatformApi.c();
    }
  }
}
