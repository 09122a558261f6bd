// Stand-in for the Unity JSON library (JSONObject): only the members the game uses; parsing is done by System.Text.Json.
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public class JSONObject
{
    public List<JSONObject> list = new List<JSONObject>();
    public List<string> keys = new List<string>();
    public float n;
    public string str;
    public bool b;

    private readonly string text;

    public JSONObject(string json)
    {
        using (JsonDocument doc = JsonDocument.Parse(json))
        {
            text = Read(doc.RootElement);
        }
    }

    private JSONObject(JsonElement element)
    {
        text = Read(element);
    }

    public JSONObject this[string key]
    {
        get
        {
            int index = keys.IndexOf(key);
            return index < 0 ? null : list[index];
        }
    }

    public JSONObject this[int index]
    {
        get { return list[index]; }
    }

    public bool HasField(string key)
    {
        return keys.Contains(key);
    }

    public override string ToString()
    {
        return text;
    }

    // Fills this node from the element and returns its compact JSON text.
    private string Read(JsonElement element)
    {
        switch (element.ValueKind)
        {
            case JsonValueKind.Object:
                foreach (JsonProperty property in element.EnumerateObject())
                {
                    keys.Add(property.Name);
                    list.Add(new JSONObject(property.Value));
                }
                return Compact(element);
            case JsonValueKind.Array:
                foreach (JsonElement item in element.EnumerateArray())
                {
                    list.Add(new JSONObject(item));
                }
                return Compact(element);
            case JsonValueKind.Number:
                n = (float)element.GetDouble();
                break;
            case JsonValueKind.String:
                str = element.GetString();
                break;
            case JsonValueKind.True:
                b = true;
                break;
        }
        return element.GetRawText();
    }

    private static string Compact(JsonElement element)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            JsonWriterOptions options = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
            {
                element.WriteTo(writer);
            }
            return Encoding.UTF8.GetString(stream.ToArray());
        }
    }
}
