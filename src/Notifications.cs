/*
 * Schedules local reminder notifications through the Android plugin when the app pauses, loses
 * focus or quits, and clears them on resume. The notifsSet flag allows one pending batch per
 * absence, and currentNotifId numbers notifications from zero after each clear.
 */
using UnityEngine;
using System;

public static class Notifications 
{
	static bool notifsSet = false;
	static int currentNotifId = 0;

	const string iOSAskedForNotifsPrefsKey = "iOSAskedForNotifs";	
		
	public static void Init()
	{
		NotificationsAndroid.Init();	

		// Clearing at start removes reminders left from an earlier run; notifsSet starts false, so
		// the next pause schedules anew.
		ClearAll();
		
		RegisterForAppStateEvents();
		if(AskedForNotifs)
            RegisterForNotifs();		
	}

	public static bool AskedForNotifs
	{
		set
		{
			PlayerPrefs.SetInt(iOSAskedForNotifsPrefsKey, value ? 1 : 0);
		}
		get
		{
			// A missing key reads as 0, so a fresh install counts as not asked.
			return PlayerPrefs.GetInt(iOSAskedForNotifsPrefsKey) == 1;
		}
	}

	public static void AskForNotifs()
	{
		if(AskedForNotifs)
			return;
			
		RegisterForNotifs();
		AskedForNotifs = true;
        SetReminderNotifs();
		// Marking the reminders as set stops the next pause from scheduling a second batch.
		notifsSet = true;
	}

	static void RegisterForNotifs()
	{
	}

	static void RegisterForAppStateEvents()
	{
		AppStateEventDispatcher.WillLoseFocus += OnPause;
		AppStateEventDispatcher.WillRegainFocus += OnResume;

		AppStateEventDispatcher.WillPause += OnPause;
		AppStateEventDispatcher.WillResume += OnResume;
		AppStateEventDispatcher.WillQuit += OnPause;
	}

    public static void ClearAll()
    {
        NotificationsAndroid.ClearFew(25, true);
        currentNotifId = 0;
    }

	static  void SetReminderNotifs()
	{
		string title = "Long time no see!";
		string message = "Come back and race on awesome real asphalt tracks!";
		int hour = 17;
		DateTime now = DateTime.Now;
		now = now.AddDays(7f);
		// Moves the date from seven days ahead to 17:00 that day: at 10:30 it adds 6.5 hours, at
		// 20:00 it subtracts 3; the second reminder fires a week later.
		DateTime fireDate = now.Add(new TimeSpan(hour, 0, 0) - now.TimeOfDay);
		CreateNotification(fireDate, title, message);
		CreateNotification(fireDate.AddDays(7f), title, message);
	}

    static void SetStandardReminderNotifs()
    {      
        string title = "Opponents are waiting for You";
        string message = "Start your Engine and Race!";
        int hour = 17;

        DayOfWeek[] fixedDays = {DayOfWeek.Wednesday, DayOfWeek.Friday, DayOfWeek.Saturday, DayOfWeek.Sunday};
        foreach(DayOfWeek day in fixedDays)
        {
            DateTime notifDate = NearestDay(day, hour);
            // Dates less than four hours away, including earlier today when diff is zero, move to
            // the same weekday next week.
            if((notifDate - DateTime.Now).TotalHours < 4)
                notifDate = notifDate.AddDays(7);
            CreateRepeatingNotification(notifDate, title, message, currentNotifId++);
        }
    }

	public static void CreateNotification(DateTime date, string title, string message)
	{
		CreateNotification(date, title, message, currentNotifId++);
	}

    public static void CreateNotification(DateTime date, string title, string message, int id)
    {
		NotificationsAndroid.SetNotification(id, date, "High Speed Racing", title, message);
    }

    static void CreateRepeatingNotification(DateTime date, string title, string message, int id = 0)
    {
        NotificationsAndroid.SetRepeatingNotification(id, date, 604800000L, "It's been a while", title, message);
    }

    static DateTime NearestDay(DayOfWeek dayOfWeek, int hour)
    {
        DateTime now = DateTime.Now;
        // Days forward to the target weekday: from Thursday to Wednesday gives (3 - 4 + 7) % 7 =
        // 6; the same day gives 0.
        int diff = (dayOfWeek - now.DayOfWeek + 7) % 7;
        DateTime result = now.AddDays(diff);
        return new DateTime(result.Year, result.Month, result.Day, hour, 0, 0, 0, result.Kind);
    }
			
	static void OnPause()
	{
		if(!notifsSet)
		{
			SetReminderNotifs();
			notifsSet = true;
			
		}
	}
	
	static void OnResume()
	{
		if(notifsSet)
		{
			ClearAll();
			notifsSet = false;
		}
	}
}
