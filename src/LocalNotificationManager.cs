/*
 * Schedules the Inspector list of notifications when the app is paused and cancels them when it
 * resumes. Pausing first cancels everything and then schedules each entry, so repeated pauses
 * never stack copies. Resuming cancels everything, so none fire while the game is open.
 */
using UnityEngine;
using Assets.SimpleAndroidNotifications;
using System;

public class LocalNotificationManager : MonoBehaviour 
{
    string textEnergy;
    public bool useLocalisation = false;

    public static LocalNotificationManager instance;

    public TimerMap.TimerEntry[] notifications;
    public bool askOnStart = true;

    void Awake()
    {
        instance = this;

        if(askOnStart)
            RegisterForNotif();
    }

    public void RegisterForNotif()
    {
    }

    public void UnRegisterForNotif()
    {
    }

    void ScheduleNotification(double seconds, string title, string description)
    {
        NotificationManager.SendWithAppIcon(TimeSpan.FromSeconds(seconds), title, description, new Color(0, 0.6f, 1, 0), NotificationIcon.Event);
    }
	
	void OnApplicationPause(bool isPause)
    {
        if(isPause)
        {
            CancelAllNotification();
            SetNotification();
        }
        else
        {
            CancelAllNotification();
        }
    }

    public void SetNotification()
    {
        foreach (TimerMap.TimerEntry entry in notifications)
        {
            int seconds = 0;
            // Converts entry.time to seconds by unit. For example, 2 with Day gives 2*24*60*60 =
            // 172800. Second falls to the last branch and is used as is.
            if(entry.unit==TimerMap.TimerEntry.Unit.Hour)
            {
                seconds = entry.time * 1 * 60 * 60;
            }
            else if (entry.unit == TimerMap.TimerEntry.Unit.Day)
            {
                seconds = entry.time * 24 * 60 * 60;
            }
            else if (entry.unit == TimerMap.TimerEntry.Unit.Week)
            {
                seconds = (entry.time * 7) * 24 * 60 * 60;
            }
            else
            {
                seconds = entry.time;
            }

            // With useLocalisation on, this method schedules nothing.
            if (!useLocalisation)
            {
                ScheduleNotification(seconds, entry.title, entry.descriptions);
            }
        }
    }

    void OpenByNotification()
    {
    }

    void ResetAppBadgeIcon()
    {
    }

    void CancelAllNotification()
    {
       NotificationManager.CancelAll();
    }
}
