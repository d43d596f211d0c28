/*
 * Fades out a launch overlay image once, on the first Awake after the startup manager has been
 * shown; otherwise the image is hidden at once. The static flag is shared by all instances and is
 * set only when the fade ends; Reset clears it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LaunchTransitionOverlay : MonoBehaviour
{
    [SerializeField] private Image image;
    private static bool hasShownOverlay = false;

    private void Awake()
    {
        FadeImageIfNeeded();
    }

    private void FadeImageIfNeeded()
    {
        if (hasShownOverlay || !StartupInfo.hasShownStartupManager)
        {
            image.gameObject.SetActive(false);
        }
        else
        {
            StartCoroutine(FadeImage());
        }
    }

    private IEnumerator FadeImage()
    {
        image.gameObject.SetActive(true);
        yield return PrivariaUtilities.FadeImage(image, PrivariaUtilities.FadeType.FadeOut, 0.2f);
        image.gameObject.SetActive(false);
        hasShownOverlay = true;
    }

    public void Reset ()
    {
        LaunchTransitionOverlay.hasShownOverlay = false;
    }
}
