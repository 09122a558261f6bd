using System;
using System.Collections.Generic;

/// <summary>
/// The requests to the game's server. Each answer comes back through the callback; a request that
/// fails shows the network error, whose Retry sends it again.
/// </summary>
public static class ServerAPI
{
    public static void SyncCoin(Action<JSONObject> callback)
    {
        Send("syncCoin", Session(ServerData.test), callback);
    }

    public static void BuyItems(Action<JSONObject> callback, int id)
    {
        var args = Session(ServerData.test);
        args["id"] = id;
        Send("buyItems", args, callback);
    }

    public static void SaveBalance(Action<JSONObject> callback, int coins)
    {
        var args = Session(ServerData.test);
        args["coins"] = coins;
        Send("saveBalance", args, callback);
    }

    public static void AcceptGift(string session, int id)
    {
        var args = Session(session);
        args["id"] = id;
        Send("acceptGift", args, null);
    }

    /// <summary>
    /// Sends a message of the type for the item to each of the comma-separated ids. id names the
    /// message this one answers.
    /// </summary>
    public static void SendNotified(string session, string ids, int type, int item, string notificationPacket = "", int id = 0, string data = "")
    {
        var args = Session(session);
        args["ids"] = ids;
        args["type"] = type;
        args["item"] = item;
        args["notificationPacket"] = notificationPacket;
        args["id"] = id;
        args["data"] = data;
        Send("sendNotified", args, null);
    }

    static void Send(string method, Dictionary<string, object> args, Action<JSONObject> callback)
    {
        Http.Request(method, args, callback, delegate
        {
            Alert alert = Alert.Instance;
            alert.ShowMessage(Localization.t("hint_network_error"), "", delegate
            {
                // Hiding destroys the alert and its listeners: a later Retry sends only its own request.
                DialogManager.HideDialog(alert);
                Send(method, args, callback);
            });
        });
    }

    static Dictionary<string, object> Session(string session)
    {
        return new Dictionary<string, object> { { "session", session } };
    }
}
