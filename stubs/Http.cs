// Stand-in for the game's server and the connection to it: answers ServerAPI's requests in-process,
// one frame later, from the accounts kept in server.json in the current folder (as PlayerPrefs is),
// so the runs in one folder share one server. While offline is set, every request fails instead: it
// raises OnFail, then runs the request's own fail action.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public static class Http
{
    public static event Action OnFail;
    public static bool offline;
    static Connection connection;
    static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

    public class Account
    {
        public int coins;
        public List<int> items = new List<int>();
        public List<MessageEntity> inbox = new List<MessageEntity>();
    }

    public class Server
    {
        public int lastMessageId;
        public Dictionary<string, Account> accounts = new Dictionary<string, Account>();

        public Account Get(string id)
        {
            if (!accounts.ContainsKey(id))
            {
                accounts[id] = new Account();
            }
            return accounts[id];
        }
    }

    class Connection : MonoBehaviour
    {
        public Queue<Action> answers = new Queue<Action>();

        void Update()
        {
            for (int i = answers.Count; i > 0; i--)
            {
                answers.Dequeue()();
            }
        }
    }

    public static void Request(string method, Dictionary<string, object> args, Action<JSONObject> callback, Action fail)
    {
        if (connection == null)
        {
            connection = new GameObject("Http").AddComponent<Connection>();
        }
        connection.answers.Enqueue(() =>
        {
            if (offline)
            {
                if (OnFail != null)
                {
                    OnFail();
                }
                if (fail != null)
                {
                    fail();
                }
                return;
            }
            Server server = Load();
            JSONObject answer = new JSONObject(Answer(server, method, args));
            File.WriteAllText("server.json", JsonSerializer.Serialize(server, options));
            if (callback != null)
            {
                callback(answer);
            }
        });
    }

    public static void Reset()
    {
        offline = false;
        OnFail = null;
    }

    public static Server Load()
    {
        return File.Exists("server.json") ? JsonSerializer.Deserialize<Server>(File.ReadAllText("server.json"), options) : new Server();
    }

    static string Answer(Server server, string method, Dictionary<string, object> args)
    {
        Account account = server.Get((string)args["session"]);
        switch (method)
        {
            case "syncCoin":
                string messages = string.Join(",", account.inbox.Select(m => "{\"id\":" + m.id + ",\"item\":" + m.item + ",\"type\":" + m.type + ",\"sid\":\"" + m.sid + "\"}"));
                return "{\"coins\":" + account.coins + ",\"messages\":[" + messages + "]}";
            case "buyItems":
                // The ids of the shop's groups (1 to 3) are apart from the items' (101 up).
                int itemId = (int)args["id"];
                GoodsEntity goods = ShopGoods.items.Find(item => item.id == itemId);
                GoodsGroupEntity group = ShopGoods.groups.Find(entity => entity.groupId == itemId);
                int cost = goods != null ? goods.cost : group != null ? group.cost : int.MaxValue;
                bool paid = account.coins >= cost;
                if (paid)
                {
                    account.coins -= cost;
                    account.items.Add(itemId);
                }
                return "{\"success\":" + (paid ? "true" : "false") + ",\"coins\":" + account.coins + "}";
            case "saveBalance":
                account.coins += (int)args["coins"];
                return "{\"success\":true,\"coins\":" + account.coins + "}";
            case "sendNotified":
                foreach (string id in ((string)args["ids"]).Split(','))
                {
                    server.Get(id).inbox.Add(new MessageEntity { id = ++server.lastMessageId, type = (int)args["type"], item = (int)args["item"], sid = (string)args["session"] });
                }
                account.inbox.RemoveAll(m => m.id == (int)args["id"]);
                return "{\"success\":true}";
            case "acceptGift":
                account.inbox.RemoveAll(m => m.id == (int)args["id"]);
                return "{\"success\":true}";
        }
        return "{\"success\":false}";
    }
}
