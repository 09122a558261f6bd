using UnityEngine;

/// <summary>
/// Texts by key from Resources/localization. A key without a text is shown as the key itself.
/// </summary>
public static class Localization
{
    static JSONObject strings;

    public static string t(string key, params object[] args)
    {
        if (strings == null)
        {
            strings = new JSONObject(Resources.Load<TextAsset>("localization").ToString());
        }
        string text = strings.HasField(key) ? strings[key].str : key;
        return args.Length > 0 ? string.Format(text, args) : text;
    }
}
