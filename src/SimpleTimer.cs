using System;
using UnityEngine;

/// <summary>
/// Runs an action once after a delay, counted in frames' time.
/// </summary>
public class SimpleTimer : MonoBehaviour
{
    Action onDone;
    float duration;
    float elapsed;

    public static SimpleTimer SetTimeout(Action onDone, float seconds)
    {
        SimpleTimer timer = new GameObject("SimpleTimer").AddComponent<SimpleTimer>();
        timer.onDone = onDone;
        timer.duration = seconds;
        return timer;
    }

    public static SimpleTimer SetTimeout<T>(Action<T> onDone, float seconds, T arg)
    {
        return SetTimeout(() => onDone(arg), seconds);
    }

    public static void RemoveTimer(SimpleTimer timer)
    {
        if (timer != null)
        {
            Destroy(timer.gameObject);
        }
    }

    /// <summary>
    /// The time left, with MM and SS in the format replaced by minutes and seconds.
    /// </summary>
    public string GetTimeString(string format = "MM:SS")
    {
        int left = Mathf.Max(0, (int)Math.Ceiling(duration - elapsed));
        return format.Replace("MM", (left / 60).ToString("00")).Replace("SS", (left % 60).ToString("00"));
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed >= duration)
        {
            Destroy(gameObject);
            onDone();
        }
    }
}
