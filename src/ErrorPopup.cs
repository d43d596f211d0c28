/*
 * Error popup that keeps a retry action and an optional cancel action from Show; each button hides
 * the popup first, then runs its action if one is set.
 */
using System;
using UnityEngine;

public class ErrorPopup : PrivariaPopup
{
    private Action retryAction;
    private Action cancelAction;

    public void Show(Action retryAction, Action cancelAction = null)
    {
        this.retryAction = retryAction;

        if (cancelAction != null)
        {
            this.cancelAction = cancelAction;
        }

        base.Show();
    } 

    public void OnRetryButtonPressed()
    {
        Hide();

        if (retryAction != null)
        {
            retryAction();
        }
    }

    public void OnCancelButtonPressed()
    {
        Hide();

        if (cancelAction != null)
        {
            cancelAction();
        }
    }
}
