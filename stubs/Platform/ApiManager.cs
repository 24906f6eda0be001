// Stands in for the platform SDK's API (the platform account's sign-in and friends). The stand-in
// offers no platform account: nobody is signed in, so no platform friends are ever fetched.

/// <summary>
/// The platform SDK's entry point.
/// </summary>
public class ApiManager
{
    public static readonly ApiManager PlatformApi = new ApiManager();

    /// <summary>
    /// Asks for a page of the platform account's friends (page from 1, count per page). With no
    /// platform account signed in there is nothing to fetch, and no list arrives.
    /// </summary>
    public void a(int page, int count)
    {
        App.Avatars.Logger.Info("PlatformApi: no platform account, friend list page {0} of {1} not fetched", page, count);
    }

    /// <summary>
    /// The platform account signed in: 0 when none.
    /// </summary>
    public int b()
    {
        return 0;
    }

    /// <summary>
    /// Shares the game with the platform account's friends. With no platform account signed in
    /// nothing is shared.
    /// </summary>
    public void c()
    {
        App.Avatars.Logger.Info("PlatformApi: no platform account, the game is not shared");
    }
}
