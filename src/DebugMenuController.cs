/*
 * Handles the debug screen's buttons, each of which resets a stored setting, reopens the tutorial,
 * or schedules or cancels a notification. Each action reports its outcome by setting a text and
 * showing a popup. Scheduling runs as a coroutine that first waits for the notifications
 * permission request, then either schedules or shows the error popup.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class DebugMenuController : MonoBehaviour
{
    
    [SerializeField]
    private PrivariaPopup donePopup;
    
    [SerializeField]
    private PrivariaPopup errorPopup;

    [SerializeField]
    private TextMeshProUGUI descriptionText;

    [SerializeField]
    private TextMeshProUGUI errorDescriptionText;

    public void OnBackButtonPressed()
    {
        PrivariaSceneManager.LoadScene(PrivariaScene.Menu);
    }

    public void OnResetPlayerPrefsButtonPressed()
    {
        // Wipes every stored preference.
        PrivariaPlayerPrefs.DeleteAll();
        descriptionText.text = "All Preferences has been reset!";
        donePopup.Show();
    }

    public void OnResetLanguageSettingsButtonPressed()
    {
        LocalizationManager.Instance.ResetPreferredLocalization();
        descriptionText.text = "Language Settings has been reset!";
        donePopup.Show();
    }

    public void OnShowTutorialButtonPressed()
    {
        // Startup is loaded with the tutorial-shown flag cleared.
        PrivariaPlayerPrefs.SetHasShownTutorial(false);
        PrivariaSceneManager.LoadScene(PrivariaScene.Startup);
    }

    public void OnScheduleTutorialNotificationButtonPressed()
    {
        StartCoroutine(ScheduleTutorialNotification());
    }

    private IEnumerator ScheduleTutorialNotification()
    {
        // The coroutine resumes only after the permission request coroutine finishes, so the flag
        // below reflects its answer.
        yield return NotificationsManager.Instance.AskForNotificationsPermissionIfNeeded();
        if (NotificationsManager.Instance.hasNotificationsPermission)
        {
            // The flag is cleared first, as the manager schedules only while it is unset.
            PrivariaPlayerPrefs.SetHasScheduledTutorialNotification(false);
            NotificationsManager.Instance.ScheduleTutorialNotification();
            descriptionText.text = "Tutorial Notification has been scheduled";
            donePopup.Show();
        }
        else
        {
            errorDescriptionText.text = "You need Notifications permission to schedule!";
            errorPopup.Show();
        }
    }

    public void OnScheduleIdleNotificationButtonPressed()
    {
        StartCoroutine(ScheduleIdleNotification());
    }

    private IEnumerator ScheduleIdleNotification()
    {
        yield return NotificationsManager.Instance.AskForNotificationsPermissionIfNeeded();
        if (NotificationsManager.Instance.hasNotificationsPermission)
        {
            // Same reset-then-schedule order as the tutorial path, for the idle flag.
            PrivariaPlayerPrefs.SetHasScheduledIdleNotification(false);
            NotificationsManager.Instance.ScheduleIdleNotification();
            descriptionText.text = "Idle Notification has been scheduled";
            donePopup.Show();
        }
        else
        {
            errorDescriptionText.text = "You need Notifications permission to schedule!";
            errorPopup.Show();
        }
    }

    public void OnCancelAllNotificationsPressed()
    {
        // Cancelling asks for no permission, so both calls run directly.
        NotificationsManager.Instance.CancelTutorialNotification();
        NotificationsManager.Instance.CancelIdleNotification();
        descriptionText.text = string.Format("All Notifications have been cancelled!");
        donePopup.Show();
    }
}
