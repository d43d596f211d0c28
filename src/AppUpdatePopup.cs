/*
 * Popup holding an update URL from ShowWithUpdateUrl; its button opens that URL, or does nothing
 * when the URL is null or empty.
 */
using UnityEngine;

public class AppUpdatePopup : PrivariaPopup
{
    private string updateUrl;

    public void ShowWithUpdateUrl(string url)
    {
        updateUrl = url;
        Show();
    }

    public void OnUpdateButtonPressed()
    {
        if (!string.IsNullOrEmpty(updateUrl))
        {
            Application.OpenURL(updateUrl);
        }
    }
}
