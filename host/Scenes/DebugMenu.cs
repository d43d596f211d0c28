/*
 * Builds the debug menu scene in code: a controller root, a canvas of buttons that each call one
 * controller handler, and two hidden popups whose description texts are handed to the controller
 * by field name through Set.
 */
using UnityEngine;

namespace Host
{
    public static partial class SceneTable
    {
        /// <summary>
        /// The debug menu's buttons, and the done and error popups that say what a button did.
        /// </summary>
        static void DebugMenu()
        {
            var debug = Root<DebugMenuController>("Debug Menu Controller");
            var canvas = ScreenUi.Canvas();
            ScreenUi.Button(canvas, "Back", debug.OnBackButtonPressed);
            ScreenUi.Button(canvas, "Reset Preferences", debug.OnResetPlayerPrefsButtonPressed);
            ScreenUi.Button(canvas, "Reset Language", debug.OnResetLanguageSettingsButtonPressed);
            ScreenUi.Button(canvas, "Show Tutorial", debug.OnShowTutorialButtonPressed);
            ScreenUi.Button(canvas, "Schedule Tutorial Notification", debug.OnScheduleTutorialNotificationButtonPressed);
            ScreenUi.Button(canvas, "Schedule Idle Notification", debug.OnScheduleIdleNotificationButtonPressed);
            ScreenUi.Button(canvas, "Cancel All Notifications", debug.OnCancelAllNotificationsPressed);

            // Both popups come from ScreenUi.Popup, so each starts inactive with its own close
            // button; the controller gets each popup and, separately, the Description text inside
            // it, so it can change the message without searching the popup's children.
            var done = ScreenUi.Popup<PrivariaPopup>(canvas, "Done Popup");
            var error = ScreenUi.Popup<PrivariaPopup>(canvas, "Error Popup");
            Set(debug, "donePopup", done);
            Set(debug, "errorPopup", error);
            Set(debug, "descriptionText", ScreenUi.Text(done, "Description"));
            Set(debug, "errorDescriptionText", ScreenUi.Text(error, "Description"));
        }
    }
}
