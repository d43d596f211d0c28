/*
 * Runs the tutorial slides: next buttons start hidden and fade in after timeToShowButtons seconds,
 * unless the user scrolls past the first slide before then. Next logs the 1-based page and snaps
 * on; start logs completion, waits on the notification permission request, schedules a tutorial
 * notification and opens the skill level scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TutorialSlidesController : MonoBehaviour
{

    [SerializeField] private PageControl pageControl = null;
    [SerializeField] private ScrollSnap scrollSnap = null;
    [SerializeField] private Button[] nextButtons = null;

    [SerializeField] private float timeToShowButtons = 5f;
    [SerializeField] private float buttonsFadeTime = 0.5f;
    private float timer = 0;

    private bool shouldShowButtons = true;

    private void Awake ()
    {
        HideNextButtons();
    }

    private void Start()
    {
        TutorialInfo.StartedShowingTutorial();
    }

    private void Update()
    {
        if (shouldShowButtons)
        {
            // With the default 5, buttons show on the first frame where summed time passes 5;
            // clearing the flag stops the timer for good.
            timer += Time.deltaTime;
            if (timer > timeToShowButtons)
            {
                ShowNextButtons();
                shouldShowButtons = false;
            }
        }
    }

    private void HideNextButtons()
    {
        foreach (Button button in nextButtons)
        {
            button.gameObject.SetActive(false);
        }
    }

    private void ShowNextButtons()
    {
        foreach (Button button in nextButtons)
        {
            button.gameObject.SetActive(true);
            // Zero alpha is set in the same frame as activation, so each button fades in from
            // invisible over buttonsFadeTime.
            button.image.SetImageAlpha(0);
            StartCoroutine(PrivariaUtilities.FadeImage(button.image, PrivariaUtilities.FadeType.FadeIn, buttonsFadeTime));
        }
    }

    public void OnScrollViewMovedToIndex(int index)
    {
        // Returning to slide 0 does not restart a stopped timer.
        if (index > 0)
        {
            shouldShowButtons = false;
        }
    }

    public void OnNextButtonPressed ()
    {
        PrivariaFirebase.LogEvent("tutorial_pressed_next_button", "page", pageControl.selectedIndex + 1);
        scrollSnap.SnapToNext();
    }

    public void OnStartButtonPressed ()
    {
        StartCoroutine(HandleStartButtonPressed());
    }

    private IEnumerator HandleStartButtonPressed()
    {
        PrivariaFirebase.LogEvent("tutorial_slides_complete");
        yield return NotificationsManager.Instance.AskForNotificationsPermissionIfNeeded();
        NotificationsManager.Instance.ScheduleTutorialNotification();
        PrivariaSceneManager.LoadScene(PrivariaScene.TutorialSkillLevel);
    }
}
