// Stand-in for the Facebook SDK: a sign-in service that logs in one test user and serves friends from friends.json.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
    public string Text;
    public string Error;
}

public static class FB
{
    public static bool cancelLogin;
    public static List<string[]> requests = new List<string[]>();

    private static bool loggedIn;
    private static int requestCount;
    private static JsonElement? data;

    public static bool IsLoggedIn
    {
        get { return loggedIn; }
    }

    public static string UserId
    {
        get { return loggedIn ? Data.GetProperty("user").GetProperty("id").GetString() : ""; }
    }

    public static void Login(string scope, FacebookDelegate callback)
    {
        if (cancelLogin)
        {
            loggedIn = false;
            Answer(callback, null, "cancelled");
            return;
        }
        loggedIn = true;
        Answer(callback, JsonSerializer.Serialize(new Dictionary<string, string> { { "id", UserId } }), null);
    }

    public static void Logout()
    {
        loggedIn = false;
    }

    public static void API(string query, FacebookDelegate callback)
    {
        if (!loggedIn)
        {
            Answer(callback, null, "not logged in");
        }
        else if (query.Split('?')[0] == "/me/friends")
        {
            Dictionary<string, JsonElement> body = new Dictionary<string, JsonElement> { { "data", Data.GetProperty("friends") } };
            Answer(callback, JsonSerializer.Serialize(body), null);
        }
        else
        {
            Answer(callback, null, "unsupported query: " + query);
        }
    }

    public static void AppRequest(string message, string[] to, string data, FacebookDelegate callback)
    {
        to = to ?? new string[0];
        string ids = string.Join(",", to);
        requests.Add(new string[] { message, ids, data });
        requestCount++;
        UnityEngine.Debug.Log("FB AppRequest to " + ids + ": " + message + " (" + data + ")");
        Dictionary<string, object> body = new Dictionary<string, object> { { "request", requestCount.ToString() }, { "to", to } };
        Answer(callback, JsonSerializer.Serialize(body), null);
    }

    public static void Reset()
    {
        loggedIn = false;
        cancelLogin = false;
        requests.Clear();
        requestCount = 0;
    }

    private static JsonElement Data
    {
        get
        {
            if (data == null)
            {
                using (Stream stream = typeof(FB).Assembly.GetManifestResourceStream("friends.json"))
                using (JsonDocument doc = JsonDocument.Parse(stream))
                {
                    data = doc.RootElement.Clone();
                }
            }
            return data.Value;
        }
    }

    private static void Answer(FacebookDelegate callback, string text, string error)
    {
        if (callback != null)
        {
            callback(new FBResult { Text = text, Error = error });
        }
    }
}
