/*
 * Checks where Startup leads. On a first run it waits on the skip-tutorial choice, and once the
 * tutorial is marked shown, a restart that keeps saved data goes straight to Menu.
 */
using UnityEngine;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void FirstRunOffersTutorialThenLaterRunsGoToMenu()
    {
        GameRun.Start("Startup");
        var skipChoice = GameRun.Find<StartupManager>().transform.Find("Skip Tutorial").gameObject;
        // Fails if the choice is not shown within 600 steps. Meanwhile the scene must still be
        // Startup.
        Assert.True(EngineHost.StepUntil(() => skipChoice.activeSelf, 600));
        Assert.Equal("Startup", GameRun.ActiveScene);

        GameRun.Find<StartupManager>().OnSkipTutorialSelected(false);
        GameRun.StepUntilScene("TutorialSlides");

        PrivariaPlayerPrefs.SetHasShownTutorial(true);
        GameRun.Start("Startup", keepData: true);
        GameRun.StepUntilScene("Menu");
    }

    [Fact]
    public void SkippingTheTutorialGoesToMenu()
    {
        GameRun.Start("Startup");
        var skipChoice = GameRun.Find<StartupManager>().transform.Find("Skip Tutorial").gameObject;
        Assert.True(EngineHost.StepUntil(() => skipChoice.activeSelf, 600));
        GameRun.Find<StartupManager>().OnSkipTutorialSelected(true);
        GameRun.StepUntilScene("Menu");
    }
}
