using System;

/// <summary>
/// Reports the end of a Facebook login: onConnectSuccess once the player is connected and the
/// friends are loaded, onConnectCanceled when the login did not go through.
/// </summary>
public static class FacebookController
{
    public static event Action onConnectSuccess;
    public static event Action onConnectCanceled;

    public static void OnLogin(FBResult result)
    {
        if (!FB.IsLoggedIn)
        {
            if (onConnectCanceled != null)
            {
                onConnectCanceled();
            }
            return;
        }
        bool first = Main.user.lastLoginId == string.Empty;
        Main.user.isLoggedOn = true;
        Main.user.lastLoginId = FB.UserId;
        ServerData.test = FB.UserId;
        FacebookInterface.Instance.LoadFriends();
        if (first)
        {
            // The player's first sign-in carries the coins of the device to the server's account.
            ServerAPI.SaveBalance(null, Main.user.coins);
            GameEvents.OnFirstConnect();
        }
        // The balance and the messages come with the next answer of the server.
        ServerAPI.SyncCoin(ServerData.StartGame);
        if (onConnectSuccess != null)
        {
            onConnectSuccess();
        }
    }
}
