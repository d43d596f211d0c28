/*
 * Runs the launch sequence: it initializes services, fades the launch image in and out, waits for
 * localization, and then routes to the tutorial or the menu. In debug builds where the tutorial
 * has not been shown, it instead shows a skip choice and waits for OnSkipTutorialSelected to
 * continue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StartupManager : MonoBehaviour
{
    [SerializeField]private GameObject launchContainer;
    [SerializeField]
    private GameObject skipTutorialContainer;
    [SerializeField]
    private Image launchImage;


    private bool skipTutorial = false;
    /// <summary>
    /// The skip choice is honored only in debug builds; otherwise the tutorial shows whenever it
    /// has not been shown before.
    /// </summary>
    private bool shouldShowTutorial
    {
        get
        {
            if (Debug.isDebugBuild && this.skipTutorial)
            {
                return false;
            }
            return !TutorialInfo.hasShownTutorial;
        }
    }

    /// <summary>
    /// Unity runs an IEnumerator Start as a coroutine, so each yield pauses the sequence across
    /// frames.
    /// </summary>
    private IEnumerator Start()
    {
        PrivariaFirebase.Initialize();
        LocalizationManager.Instance.Initialize();

        skipTutorialContainer.SetActive(false);
        launchContainer.SetActive(true);

        yield return PrivariaUtilities.FadeImage(launchImage, PrivariaUtilities.FadeType.FadeIn, 0.4f);
        yield return new WaitForSeconds(0.4f);
        yield return PrivariaUtilities.FadeImage(launchImage, PrivariaUtilities.FadeType.FadeOut, 0.4f);

        // Waits one frame at a time, so a slow localization load only delays the scene change.
        while (!LocalizationManager.Instance.isReady)
        {
            yield return null;
        }

        launchContainer.SetActive(false);

        if (Debug.isDebugBuild)
        {
            if (!TutorialInfo.hasShownTutorial)
            {
                skipTutorialContainer.SetActive(true);
            }
            else
            {
                this.LoadNextScene();
            }
        }
        else
        {
            this.LoadNextScene();
        }
    }

    public void OnSkipTutorialSelected(bool skip)
    {
        // Must be set before LoadNextScene because shouldShowTutorial reads it.
        this.skipTutorial = skip;
        this.LoadNextScene();
    }

    private void LoadNextScene()
    {
        // Set before the load call so the flag is in place however the next scene is chosen.
        StartupInfo.hasShownStartupManager = true;

        // Should we show the tutorial
        if (this.shouldShowTutorial)
        {
            this.LoadTutorialScene();
        }
        else
        {
            LoadMenuScene();
        }
    }

    private void LoadTutorialScene()
    {
        PrivariaSceneManager.LoadScene(PrivariaScene.TutorialSlides);
    }

    private void LoadMenuScene()
    {
        PrivariaSceneManager.LoadScene(PrivariaScene.Menu);
    }
}
