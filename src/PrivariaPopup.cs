/*
 * Base popup shown and hidden by toggling its GameObject, logging an analytics event for each when
 * that event name is non-empty; subclasses may override the close button.
 */
using UnityEngine;

public class PrivariaPopup : MonoBehaviour
{

    public string hideEventName = "";
    public string showEventName = "";

    public void Show()
    {
        if (!showEventName.Equals(""))
        {
            PrivariaFirebase.LogEvent(showEventName);
        }
        gameObject.SetActive(true);
    }

    public virtual void OnCloseButtonPressed()
    {
        Hide();
    }

    public void Hide ()
    {
        if (!hideEventName.Equals(""))
        {
            PrivariaFirebase.LogEvent(hideEventName);
        }
        gameObject.SetActive(false);
    }


}
