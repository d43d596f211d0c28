/*
 * Shows or hides a loading indicator by toggling its content object, not itself.
 */
using UnityEngine;

public class LoadingView : MonoBehaviour
{
    [SerializeField] private GameObject contentView;

    public void Show()
    {
        contentView.SetActive(true);
    }

    public void Hide()
    {
        contentView.SetActive(false);
    }
}
