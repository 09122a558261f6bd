// Stand-in for the Facebook SDK: a sign-in service. Login signs in the person of friends.json whose id
// the environment variable FB_USER_ID holds (unset or empty: the file's user); their friends are the
// other people of the file. An id naming nobody there cancels the sign-in, as closing its page would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
    public string Text;
    public string Error;
}

public static class FB
{
    public static List<string[]> requests = new List<string[]>();

    private static string userId;
    private static int requestCount;
    private static JsonElement? data;

    public static bool IsLoggedIn
    {
        get { return userId != null; }
    }

    public static string UserId
    {
        get { return userId ?? ""; }
    }

    public static void Login(string scope, FacebookDelegate callback)
    {
        string id = Environment.GetEnvironmentVariable("FB_USER_ID");
        id = string.IsNullOrEmpty(id) ? Id(Data.GetProperty("user")) : id;
        userId = People.Any(person => Id(person) == id) ? id : null;
        // The callback runs before Login returns here, whereas the SDK answers only after its
        // sign-in dialog closes.
        if (userId == null)
        {
            Answer(callback, null, "cancelled");
            return;
        }
        Answer(callback, JsonSerializer.Serialize(new Dictionary<string, string> { { "id", UserId } }), null);
    }

    public static void Logout()
    {
        userId = null;
    }

    public static void API(string query, FacebookDelegate callback)
    {
        if (userId == null)
        {
            Answer(callback, null, "not logged in");
        }
        else if (query.Split('?')[0] == "/me/friends")
        {
            Dictionary<string, object> body = new Dictionary<string, object> { { "data", People.Where(person => Id(person) != userId) } };
            Answer(callback, JsonSerializer.Serialize(body), null);
        }
        else
        {
            // Only /me/friends gets an answer here, while the SDK sends any query on to the Graph
            // API.
            Answer(callback, null, "unsupported query: " + query);
        }
    }

    public static void AppRequest(string message, string[] to, string data, FacebookDelegate callback)
    {
        to = to ?? new string[0];
        string ids = string.Join(",", to);
        // The request is recorded and answered at once here, while the SDK first shows its request
        // dialog to the player.
        requests.Add(new string[] { message, ids, data });
        requestCount++;
        UnityEngine.Debug.Log("FB AppRequest to " + ids + ": " + message + " (" + data + ")");
        Dictionary<string, object> body = new Dictionary<string, object> { { "request", requestCount.ToString() }, { "to", to } };
        Answer(callback, JsonSerializer.Serialize(body), null);
    }

    public static void Reset()
    {
        userId = null;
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

    private static IEnumerable<JsonElement> People
    {
        get { return new[] { Data.GetProperty("user") }.Concat(Data.GetProperty("friends").EnumerateArray()); }
    }

    private static string Id(JsonElement person)
    {
        return person.GetProperty("id").GetString();
    }

    private static void Answer(FacebookDelegate callback, string text, string error)
    {
        if (callback != null)
        {
            callback(new FBResult { Text = text, Error = error });
        }
    }
}
