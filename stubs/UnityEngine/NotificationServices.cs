// Stand-in for the Unity engine: iOS local notifications (NotificationServices, LocalNotification). A plain device:
// it keeps what is scheduled, and a scheduled note whose fireDate has passed by the device's clock is handed back
// as received. Nothing is shown. Stand-in-only: NotificationServices.clock (the device's clock; null follows DateTime.Now).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class LocalNotification
	{
		public DateTime fireDate;
		public string alertBody;
	}

	public static class NotificationServices
	{
		public static DateTime? clock;

		static List<LocalNotification> scheduled = new List<LocalNotification>();
		static List<LocalNotification> received = new List<LocalNotification>();

		public static void ScheduleLocalNotification(LocalNotification notification)
		{
			scheduled.Add(notification);
		}

		/// <summary>The notes received so far: every scheduled note that has come due.</summary>
		public static LocalNotification[] localNotifications
		{
			get
			{
				DateTime now = clock ?? DateTime.Now;
				foreach (LocalNotification n in scheduled.ToArray())
				{
					if (n.fireDate > now) continue;
					scheduled.Remove(n);
					received.Add(n);
				}
				return received.ToArray();
			}
		}

		/// <summary>Forgets the notes received.</summary>
		public static void ClearLocalNotifications()
		{
			received.Clear();
		}

		/// <summary>Cancels every note still scheduled.</summary>
		public static void CancelAllLocalNotifications()
		{
			scheduled.Clear();
		}
	}
}
