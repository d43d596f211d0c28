/*
 * Popup that shows a title chosen by permission type plus a description from the caller, and logs
 * an analytics event when it is shown, closed or its settings button is pressed. Each event
 * carries the type stored by the last show call, so the button events report that type.
 */
using UnityEngine;
using TMPro;

public class PermissionsPopup : PrivariaPopup
{
    [SerializeField] private TextMeshProUGUI titleText;
    [SerializeField] private TextMeshProUGUI descriptionText;

    /// <summary>
    /// Holds the enum's default value until the first show call.
    /// </summary>
    private CalvoNia.Type currentType;

    /// <summary>
    /// Show popup for the given permission type
    /// </summary>
    public void ShowWithPermissionType(CalvoNia.Type type, string description)
    {
        // Stored before LogEvent below, which reads currentType for the event parameter.
        currentType = type;
        titleText.text = TitleStringForType(type);
        descriptionText.text = description;
        LogEvent("permissions_popup_show");
        Show();
    }

    private string TitleStringForType(CalvoNia.Type type)
    {
        switch (type)
        {
            case CalvoNia.Type.Microphone:
                return Localized.String("PERMISSIONS_POPUP_MICROPHONE", null);
            case CalvoNia.Type.Camera:
                return Localized.String("PERMISSIONS_POPUP_CAMERA", null);
        }
        
        // Any other type gets an empty title.
        return "";
    }

    public override void OnCloseButtonPressed()
    {
        LogEvent("permissions_popup_close");
        base.OnCloseButtonPressed();
    }

    public void OnSettingsButtonPressed()
    {
        LogEvent("permissions_popup_settings");
        Hide();
        PermissionsHandler.OpenAppSettingsPage();
    }

    private void LogEvent(string eventName)
    {
        var param = LogStringForCurrentPermissionType();

        // When the type has no log name, the event is logged bare with no permission_type
        // parameter.
        if (!string.IsNullOrEmpty(param))
        {
            PrivariaFirebase.LogEvent(eventName, "permission_type", param);
        }
        else
        {
            PrivariaFirebase.LogEvent(eventName);
        }
    }

    private string LogStringForCurrentPermissionType()
    {
         switch (currentType)
        {
            case CalvoNia.Type.Microphone:
                return "Microphone";
            case CalvoNia.Type.Camera:
                return "Camera";
        }
        
        return "";
    }
}
