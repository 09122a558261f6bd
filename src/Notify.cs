/// <summary>
/// A local notification: its message key, the delay before it and how many times it repeats.
/// </summary>
public class Notify
{
    public int delaySeconds;
    public int repeatCount;
    public string alertMessage;
    public Notifications.Type type;
    public string notifId;
}
