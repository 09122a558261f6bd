using System.Collections.Generic;

/// <summary>
/// What the game's server answered: the session, the balance and the player's messages.
/// </summary>
public static class ServerData
{
    /// <summary>
    /// The session the requests are sent in: the connected player's id.
    /// </summary>
    public static string test = string.Empty;
    public static List<MessageEntity> messageEntities = new List<MessageEntity>();

    /// <summary>
    /// The start of a session, also the answer to a coin sync: the balance and the messages.
    /// </summary>
    public static void StartGame(JSONObject json)
    {
        Main.user.coins = (int)json["coins"].n;
        messageEntities = new List<MessageEntity>();
        foreach (JSONObject message in json["messages"].list)
        {
            messageEntities.Add(new MessageEntity
            {
                id = (int)message["id"].n,
                item = (int)message["item"].n,
                type = (int)message["type"].n,
                sid = message["sid"].str
            });
        }
        Main.user.messages = messageEntities.Count;
    }

    /// <summary>
    /// True when the server took the purchase; the balance then follows the server's.
    /// </summary>
    public static bool BuyItemRespond(JSONObject json)
    {
        if (!json["success"].b)
        {
            return false;
        }
        Main.user.coins = (int)json["coins"].n;
        return true;
    }
}
