// Stand-in for the Android local notifications plugin's NotificationManager (not available here):
// nothing reaches a device; notifications are kept in a list (Scheduled) and printed as
// "[notifications] ..." lines. The plugin's own NotificationParams and NotificationIcon are used.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public static class NotificationManager
    {
        static readonly List<NotificationParams> scheduled = new List<NotificationParams>();
        static int lastId;

        /// <summary>The notifications scheduled and not cancelled, in order (read-only, for tests).</summary>
        public static ReadOnlyCollection<NotificationParams> Scheduled { get; } = scheduled.AsReadOnly();

        public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon = NotificationIcon.Bell)
        {
            var notification = new NotificationParams
            {
                Id = ++lastId,
                Delay = delay,
                Title = title,
                Message = message,
                Ticker = message,
                SmallIcon = smallIcon,
                SmallIconColor = smallIconColor,
                LargeIcon = "app_icon"
            };
            scheduled.Add(notification);
            Console.WriteLine("[notifications] #" + notification.Id + " in " + delay + ": " + title + " - " + message);
            return notification.Id;
        }

        public static void CancelAll()
        {
            Console.WriteLine("[notifications] cancelled all (" + scheduled.Count + ")");
            scheduled.Clear();
        }
    }
}
