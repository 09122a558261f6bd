// Stand-in for the analytics SDK controller (EventAnalysis.flurryController): logs each event with its parameters.
using System.Collections.Generic;

public class FlurryController
{
    public void Events(string name, params string[] keyValues)
    {
        List<string> pairs = new List<string>();
        for (int i = 0; i < keyValues.Length; i += 2)
        {
            pairs.Add(keyValues[i] + ": " + (i + 1 < keyValues.Length ? keyValues[i + 1] : ""));
        }
        UnityEngine.Debug.Log("Analytics: " + name + " {" + string.Join(", ", pairs) + "}");
    }

    public void SimpleEvent(string name)
    {
        UnityEngine.Debug.Log("Analytics: " + name);
    }
}
