// Stands in for the Android local notifications plug-in: the device's notification scheduler.
using System;
using System.Collections.Generic;

public static class NotificationsAndroid
{
	public class Notification
	{
		public int id;
		public DateTime time;
		public string title;
	}

	// What is scheduled now; kept as a device keeps it across launches.
	public static readonly List<Notification> scheduled = new List<Notification>();

	public static void Init()
	{
	}

	public static void SetNotification(int id, DateTime time, string ticker, string title, string message)
	{
		SetRepeatingNotification(id, time, 0L, ticker, title, message);
	}

	// A notification replaces a scheduled one with the same id.
	public static void SetRepeatingNotification(int id, DateTime time, long repeatMilliseconds, string ticker, string title, string message)
	{
		scheduled.RemoveAll(n => n.id == id);
		scheduled.Add(new Notification { id = id, time = time, title = title });
	}

	// Cancels the notifications with ids 0 to count - 1; alsoShown would also take shown ones off
	// the status bar, where nothing is shown here.
	public static void ClearFew(int count, bool alsoShown)
	{
		scheduled.RemoveAll(n => n.id < count);
	}
}
