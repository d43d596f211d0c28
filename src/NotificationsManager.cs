/*
 * Keeps a single manager object alive across scene loads and schedules two local reminders, one
 * for the tutorial and one for idle users. Each is scheduled once, for 18:00 on the following day.
 * When the object starts or the app regains focus, it logs an analytics event if the app was
 * opened from one of the reminders. It also cancels any pending reminder whose delivery date is
 * today, refreshing the pending list first on focus. Scheduling, cancelling and opening are each
 * logged with the reminder's type.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using LocalNotifications;
using Unity.Notifications.Android;
using UnityEngine;

public class NotificationsManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; later copies destroy themselves.
    /// </summary>
    static NotificationsManager _instance;
    public static NotificationsManager Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Component added at runtime in InitializeManager. Every scheduling and cancelling call goes
    /// through it, so InitializeManager must run before any of them.
    /// </summary>
    LocalNotifications.GameNotificationsManager sharedManager;

    // notification id's to help us discern when a notification is opened
    int TutorialNotificationId = 121212;
    int IdleNotificationId = 131313;
    // Android hands back the intent that opened the app on every later check as well, so the id
    // of the opening last logged is kept to log each opening once.
    int loggedOpenedNotificationId = -1;

    public bool hasNotificationsPermission
    {
        get
        {
            return true;
        }
    }

    private bool shouldAskForPermission
    {
        get
        {
            return true;
        }
    }

    private void Awake()
    {
        // destroy if we have a notifications manager already
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        if (_instance == null)
        {
            // Initialisation runs before the two checks because both read sharedManager.
            _instance = this;
            InitializeManager();
            CheckForOpenedNotification();
            CheckPendingNotifications();
            // Kept across scene loads so this one instance keeps handling focus changes.
            DontDestroyOnLoad(this.gameObject);
        }
    }

    void InitializeManager()
    {
        sharedManager = this.gameObject.AddComponent<GameNotificationsManager>();
        sharedManager.Initialize(new GameNotificationChannel("com.velvonex.timbro", "Timbro Notification Channel", "Timbro Notifications"));
    }

    public IEnumerator AskForNotificationsPermissionIfNeeded()
    {
        yield return null;
    }

    public void CancelAllPendingNotifications()
    {
        sharedManager.CancelAllNotifications();
    }

    public void ScheduleTutorialNotification()
    {
        // Once the flag is set, later calls return at once, so this reminder is scheduled at most
        // once while the flag stays set.
        if (PrivariaPlayerPrefs.HasScheduledTutorialNotification()) return;

        var notification = sharedManager.CreateNotification();
        notification.Body = Localized.String("NOTIFICATION_TUTORIAL_TEXT");
        // Fires at 18:00 on the day after the call; see CalculateNotificationFireDate.
        notification.DeliveryTime = CalculateNotificationFireDate(DateTime.Now);
        // The fixed id is what CheckPendingNotifications and CheckForOpenedNotification match on.
        notification.Id = TutorialNotificationId;
        notification.SmallIcon = "small_notification_icon";
        notification.LargeIcon = "large_notification_icon";

        if (ScheduleNotification(notification))
        {
            PrivariaFirebase.LogEvent("push_notification_schedule", "type", "tutorial");
        }

        // Set whatever ScheduleNotification returned, so scheduling is not tried a second time.
        PrivariaPlayerPrefs.SetHasScheduledTutorialNotification(true);
    }

    public void ScheduleIdleNotification()
    {
        if (PrivariaPlayerPrefs.HasScheduledIdleNotification()) return;

        var notification = sharedManager.CreateNotification();
        notification.Body = Localized.String("NOTIFICATION_IDLE_TEXT");
        notification.DeliveryTime = CalculateNotificationFireDate(DateTime.Now);
        notification.Id = IdleNotificationId;
        notification.SmallIcon = "small_notification_icon";
        notification.LargeIcon = "large_notification_icon";

        if (ScheduleNotification(notification))
        {
            PrivariaFirebase.LogEvent("push_notification_schedule", "type", "idle");
        }

        PrivariaPlayerPrefs.SetHasScheduledIdleNotification(true);
    }

    bool ScheduleNotification(IGameNotification notification)
    {
        // Hands the notification to the manager and returns true, so callers log the schedule
        // event whenever they reach this call.
        sharedManager.ScheduleNotification(notification);
        return true;
    }

    public void CancelTutorialNotification()
    {
        // The cancel event is logged before cancelling, whether or not a reminder with this id is
        // pending.
        PrivariaFirebase.LogEvent("push_notification_cancel", "type", "tutorial");
        CancelNotification(TutorialNotificationId);
    }

    public void CancelIdleNotification()
    {
        PrivariaFirebase.LogEvent("push_notification_cancel", "type", "idle");
        CancelNotification(IdleNotificationId);
    }

    void CancelNotification(int id)
    {
        sharedManager.CancelNotification(id);
    }

    public List<PendingNotification> GetAllPendingNotifications()
    {
        // A new list is built, so callers such as CheckPendingNotifications can cancel while
        // iterating without walking the manager's own collection.
        return new List<PendingNotification>(sharedManager.PendingNotifications);
    }

    public DateTime CalculateNotificationFireDate(DateTime time)
    {
        // Takes the calendar day of time, sets 18:00:00 and then adds a day. A call at 09:30 and
        // one at 23:59 both yield 18:00 the next day, and AddDays carries over month and year
        // ends.
        return new DateTime(time.Year, time.Month, time.Day, 18, 0, 0).AddDays(1);
    }

    void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus)
        {
            // The pending list is refreshed first so the checks below see current entries.
            sharedManager.UpdatePendingNotificationsIfNeeded();
            CheckForOpenedNotification();
            CheckPendingNotifications();
        }
    }

    void CheckPendingNotifications()
    {
        var pendingNotifications = GetAllPendingNotifications();
        PrivariaLogger.Log("Pending notifications count: " + pendingNotifications.Count);
        foreach (var pending in pendingNotifications)
        {
            // A null Id is read as 0, which matches neither reminder id, so that entry is left
            // alone.
            var id = 0;
            if (pending.Notification.Id != null)
            {
                id = (int)pending.Notification.Id;
            }

            if (id == TutorialNotificationId)
            {
                // A reminder set the day before for 18:00 today is dropped when the app is started
                // or refocused that day, so it does not fire.
                if (ShouldCancelNotification(pending))
                {
                    CancelTutorialNotification();
                    PrivariaLogger.Log("Cancelled Tutorial Notification in foreground");
                }
            }
            else if (id == IdleNotificationId)
            {
                if (ShouldCancelNotification(pending))
                {
                    CancelIdleNotification();
                    PrivariaLogger.Log("Cancelled Practice Notification in foreground");
                }
            }
        }
    }

    bool ShouldCancelNotification(PendingNotification pending)
    {
        if (pending.Notification.DeliveryTime != null)
        {
            // Compares only the date part with today, so any delivery hour today counts.
            if (((DateTime)pending.Notification.DeliveryTime).Date == DateTime.Today)
            {
                PrivariaLogger.Log("Notification delivery time is today. Cancelling");
                return true;
            }
        }
        return false;
    }

    void CheckForOpenedNotification()
    {
        // Stays -1 off Android, which equals the initial loggedOpenedNotificationId, so nothing is
        // logged there.
        int id = -1;
        if (DeviceInfo.isAndroid)
        {
            var lastNotificationIntent = AndroidNotificationCenter.GetLastNotificationIntent();
            if (lastNotificationIntent != null)
            {
                id = lastNotificationIntent.Id;
            }
            else {
                // No opening intent means the app was not opened from a notification, so nothing
                // is recorded.
                return;
            }
        }

        // For example, opening the tutorial reminder logs once on launch, and the same intent
        // returned on later focus checks stops here.
        if (id == loggedOpenedNotificationId)
        {
            return;
        }
        loggedOpenedNotificationId = id;

        if (id == TutorialNotificationId)
        {
            PrivariaFirebase.LogEvent("push_notification_open", "type", "tutorial");
            return;
        }
        else if (id == IdleNotificationId)
        {
            PrivariaFirebase.LogEvent("push_notification_open", "type", "idle");
        }
    }
}
