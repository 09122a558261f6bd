using System;
using UnityEngine;

/// <summary>
/// The start of the game: prepares the events and the dialogs' shadow, loads the player, then sets
/// up the map and checks the daily bonus. Quitting sets the two-day and five-day reminders, and
/// the next start removes them.
/// </summary>
public class Main : MonoBehaviour
{
    public static AppUser user;

    void Awake()
    {
        GameEvents.Initialize();
        DialogManager.showList.Clear();
        DialogManager.shad = transform.FindChild("shad").gameObject;
        DialogManager.shad.SetActive(false);
        LocalStorage.Load();
    }

    void Start()
    {
        InitializeAnimators.Initialize();
        Map.Instance.SetVisible(true);
        LocalStorage.LoadKeys();
        Map.Instance.UpdateEpisodes();
        Map.Instance.SetFocus(user.levelsHistory.Count);
        Map.Instance.checkDailyBonus();
        Notifications.RemoveNotification(Notifications.Type.TWO_DAYS_PASSED);
        Notifications.RemoveNotification(Notifications.Type.FIVE_DAYS_PASSED);
    }

    void OnApplicationQuit()
    {
        LocalStorage.Save();
        Notifications.SetNotification(Notifications.Type.TWO_DAYS_PASSED);
        Notifications.SetNotification(Notifications.Type.FIVE_DAYS_PASSED);
    }

    public static long GetUnixTime()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }
}
