using System;
using System.Collections.Generic;

/// <summary>
/// The requests to the game's server. Each answer comes back through the callback.
/// </summary>
public static class ServerAPI
{
    public static void SyncCoin(Action<JSONObject> callback)
    {
        Http.Request("syncCoin", Session(ServerData.test), callback);
    }

    public static void BuyItems(Action<JSONObject> callback, int id)
    {
        var args = Session(ServerData.test);
        args["id"] = id;
        Http.Request("buyItems", args, callback);
    }

    public static void SaveBalance(Action<JSONObject> callback, int coins)
    {
        var args = Session(ServerData.test);
        args["coins"] = coins;
        Http.Request("saveBalance", args, callback);
    }

    public static void AcceptGift(string session, int id)
    {
        var args = Session(session);
        args["id"] = id;
        Http.Request("acceptGift", args, null);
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
        Http.Request("sendNotified", args, null);
    }

    static Dictionary<string, object> Session(string session)
    {
        return new Dictionary<string, object> { { "session", session } };
    }
}
