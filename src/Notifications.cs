/*
 * Schedules and cancels Android local notifications through a Java plugin, with a delay and a
 * message key for each type set in the static constructor. SetNotification clears any pending
 * notification of that type first and then schedules it. The enum's integer value serves as the
 * notification id, so RemoveNotification can clear it by type. Type.Test has no entry in the
 * table.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Notifications
{
	public static Dictionary<Type, Notify> notificationsList;

	public enum Type : int{
		Test, 
		LIFE_RESTORE,
		ALL_LIVES_RESTORE,
		TWO_DAYS_PASSED,
		FIVE_DAYS_PASSED,
		CONTENT_UNLOCKED,
		DAILY_BONUS_RESTORED
	}

	static Notifications()
	{
		// Delays are in seconds: 1800 is 30 minutes, 172800 two days, 432000 five days.
		Dictionary<Type, Notify> notificationsList = new Dictionary<Type, Notify>();
		notificationsList.Add(Type.LIFE_RESTORE, new Notify
		{
			delaySeconds = 1800,
			repeatCount = 1,
			alertMessage = "local_notif_life_restored",
			type = Type.LIFE_RESTORE,
			notifId = "LIFE_RESTORE"
		});
		
		notificationsList.Add(Type.ALL_LIVES_RESTORE, new Notify
		{
			delaySeconds = 1800,
			repeatCount = 1,
			alertMessage = "local_notif_lives_restored",
			type = Type.ALL_LIVES_RESTORE,
			notifId = "ALL_LIVES_RESTORE"
		});

		notificationsList.Add(Type.TWO_DAYS_PASSED, new Notify
		{
			delaySeconds = 172800,
			repeatCount = 1,
			alertMessage = "local_notif_2_days",
			type = Type.TWO_DAYS_PASSED,
			notifId = "TWO_DAYS_PASSED"
		});

		notificationsList.Add(Type.FIVE_DAYS_PASSED, new Notify
		{
			delaySeconds = 432000,
			repeatCount = 1,
			alertMessage = "local_notif_5_days",
			type = Type.FIVE_DAYS_PASSED,
			notifId = "FIVE_DAYS_PASSED"
		});

		notificationsList.Add(Type.CONTENT_UNLOCKED, new Notify
		{
			delaySeconds = 3 * 24 * 3600,
			repeatCount = 1,
			alertMessage = "local_notif_locker",
			type = Type.CONTENT_UNLOCKED,
			notifId = "CONTENT_UNLOCKED"
		});

		notificationsList.Add(Type.DAILY_BONUS_RESTORED, new Notify
		{
			delaySeconds = 24 * 3600,
			repeatCount = 1,
			alertMessage = "local_notif_bonus",
			type = Type.DAILY_BONUS_RESTORED,
			notifId = "DAILY_BONUS_RESTORED"
		});
		
		Notifications.notificationsList = notificationsList;
	}

	public static void SetNotification(Notifications.Type type, float multiplier = 1)
	{
		RemoveNotification(type);
		string message;
		// Every entry here has repeatCount 1, so the loop schedules one notification and the
		// numbered five-day keys for i from 1 to 3 are not reached with this table.
		for (int i = 0; i < notificationsList[type].repeatCount; i++)
		{	
			System.DateTime dtNow = System.DateTime.Now;
			// Repeat i fires after (i + 1) * delay * multiplier seconds, cut to whole seconds;
			// LIFE_RESTORE with multiplier 2 gives 3600 s.
			System.DateTime dateTime = dtNow.AddSeconds((int) (((i + 1) * notificationsList[type].delaySeconds) * multiplier));
			System.TimeSpan timeFromNow = dateTime - dtNow;
			if (notificationsList[type].alertMessage == "local_notif_5_days" && i > 0 && i < 4)
			{
				message = Localization.t("local_notif_every_5_" + i);
			}
			else
			{
				message = Localization.t(notificationsList[type].alertMessage);
			}
			
			var androidPlugin = new AndroidJavaObject("com.sydetix.plugin.Yapee", new object[0]);
			// The plugin gets the delay in milliseconds, so 3600 s becomes 3600000.
			var result = androidPlugin.Call<string>("SheduleNotification", new object[] { (int) type, "Jolly Wings", "Jolly Wings", message, (int)(timeFromNow.TotalSeconds)*1000});
		}
	}

	public static void RemoveNotification(Type type)
	{
		Debug.Log("Removing Notification = "+type);
		var androidPlugin = new AndroidJavaObject("com.sydetix.plugin.Yapee", new object[0]);
		androidPlugin.Call("ClearNotification", (int) type);
	}

	private static void RemovePreviousNotifications(Type type)
	{

	}
}
