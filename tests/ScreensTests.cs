/*
 * Runs the screens before a game on the bundled data, checking saved preferences, shared static
 * state, scheduled reminders and scene changes. StartAt clears the static state that earlier tests
 * leave behind, then loads a scene. Named, TextOf and Tap find objects by name, so a name must be
 * unique among what they search. Tests read results after stepping the engine, often until a
 * target scene becomes active.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The screens before a game, run from the scene table on the bundled data: buttons are tapped by
/// name (their onClick, as a tap does).
/// </summary>
public class ScreensTests
{
    /// <summary>
    /// These are the notification ids expected for the tutorial and idle reminders, compared
    /// against the pending notifications.
    /// </summary>
    const int TutorialReminder = 121212, IdleReminder = 131313;

    /// <summary>
    /// Static fields survive between tests, so they are reset before the scene loads and reads
    /// them. The single step after loading lets the scene run a frame before the test inspects it.
    /// </summary>
    public static void StartAt(string scene)
    {
        TutorialInfo.hasSelectedGuitarStyle = false;
        ExercisesHandlerSingleton.Instance.currentExercise = null;
        SongsListInfo.filterInfo = null;
        SongsListInfo.lastSelectedSong = null;
        PracticeInfo.selectedFromSongsList = false;
        GameRun.Start(scene);
        EngineHost.Step();
    }

    /// <summary>
    /// Searches inactive objects too, so a test can assert a hidden object's state. First throws if
    /// no object has the name, and with duplicates it takes whichever one Unity lists first.
    /// </summary>
    public static GameObject Named(string name) =>
        UnityEngine.Object.FindObjectsOfType<Transform>(true).First(t => t.name == name).gameObject;

    /// <summary>
    /// Reads the first TextMeshPro text under the named object, including inactive children.
    /// </summary>
    public static string TextOf(string name) => Named(name).GetComponentInChildren<TextMeshProUGUI>(true).text;

    /// <summary>
    /// Only active buttons are searched, and exactly one must have the name, else Single throws. A
    /// disabled or non-interactable button is skipped without error, so a test can tap it and
    /// assert nothing happened. Three steps follow either way.
    /// </summary>
    public static void Tap(string name)
    {
        var button = UnityEngine.Object.FindObjectsOfType<Button>().Single(b => b.name == name);
        if (button.enabled && button.interactable)
        {
            button.onClick.Invoke();
        }
        EngineHost.Step(3);
    }

    static int?[] Reminders() =>
        NotificationsManager.Instance.GetAllPendingNotifications().Select(p => p.Notification.Id).ToArray();

    [Fact]
    public void SlidesPageThroughAndStartSchedulesTheTutorialReminder()
    {
        StartAt("TutorialSlides");
        Assert.False(Named("Next 1").activeSelf);
        // Next 1 is hidden at first and shows only after just over 300 steps.
        EngineHost.Step(5 * 60 + 1);
        Assert.True(Named("Next 1").activeSelf);
        Tap("Next 1");
        Assert.Equal(1, GameRun.Find<PageControl>().selectedIndex);

        Tap("Start");
        GameRun.StepUntilScene("TutorialSkillLevel");
        var reminder = NotificationsManager.Instance.GetAllPendingNotifications().Single().Notification;
        Assert.Equal(TutorialReminder, reminder.Id);
        // The reminder is due at 18:00 on the day after it was scheduled.
        Assert.Equal(DateTime.Today.AddDays(1).AddHours(18), reminder.DeliveryTime);
    }

    [Fact]
    public void SwipingPastTheFirstSlideCancelsTheNextButtonsReveal()
    {
        StartAt("TutorialSlides");
        // Leaving the first slide before the reveal must keep Next 2 hidden, even well after the
        // delay.
        GameRun.Find<ScrollSnap>().GoToPage(1);
        EngineHost.Step(6 * 60);
        Assert.False(Named("Next 2").activeSelf);
        Assert.Equal(1, GameRun.Find<PageControl>().selectedIndex);
    }

    [Fact]
    public void LevelAndStyleListTheirTutorialTracksAndPickingOneOpensTheTuner()
    {
        StartAt("TutorialSkillLevel");
        // The style choice stays hidden until a level is tapped.
        Assert.False(Named("Guitar Style").activeSelf);
        Tap("Beginner");
        Tap("Plectrum");
        GameRun.StepUntilScene("TutorialSongsList");
        Assert.Equal("1", PrivariaPlayerPrefs.GetUserSkillLevel());
        Assert.Equal("Plectrum", PrivariaPlayerPrefs.GetPreferredRightHandStyle());

        EngineHost.Step();
        var cells = UnityEngine.Object.FindObjectsOfType<TutorialSongCell>();
        // The rich-text tail after " <" is cut off, so only the titles are compared, in list
        // order.
        Assert.Equal(new[] { "First Strokes", "Rainy Street" }, cells.Select(c => c.GetComponentInChildren<TextMeshProUGUI>().text.Split(" <")[0]));
        cells[1].button.onClick.Invoke();
        Assert.True(Named("Song Popup").activeSelf);
        Tap("Practice");
        GameRun.StepUntilScene("Tuner");
        // Picking the second cell, Rainy Street, sets its first track as the goal and makes the
        // tuner return to this list.
        Assert.Equal("song.12.annotation.0", PrivariaPlayerPrefs.GetGoalAnnotationId());
        Assert.Equal(PrivariaScene.TutorialSongsList, TunerInfo.tunerReturnScene);
    }

    [Fact]
    public void MenuWithoutGoalOpensItsScreensAndTheyReturn()
    {
        StartAt("Menu");
        Assert.False(Named("Practice Song").activeSelf);
        Assert.True(Named("No Practice Song").activeSelf);
        // With no goal, Practice does nothing, so the scene stays Menu.
        Tap("Practice");
        Assert.Equal("Menu", GameRun.ActiveScene);
        // Each pair is a button and the scene it opens. Back from each must reach Menu again
        // before the next pair.
        foreach (var (button, scene) in new[] { ("Attributions", "Attributions"), ("Songs", "SongsList"), ("Debug", "DebugMenu") })
        {
            Tap(button);
            GameRun.StepUntilScene(scene);
            Tap("Back");
            GameRun.StepUntilScene("Menu");
        }
        Tap("Tuner");
        GameRun.StepUntilScene("Tuner");
        Assert.Equal(PrivariaScene.Menu, TunerInfo.tunerReturnScene);
    }

    [Fact]
    public void MenuShowsTheGoalAndPracticeOpensItsNextExercise()
    {
        StartAt("Attributions");
        // The goal is saved while on another scene, so Menu reads it when it loads.
        PrivariaPlayerPrefs.SetGoalSongId("song.11");
        PrivariaPlayerPrefs.SetGoalAnnotationId("song.11.annotation.0");
        Tap("Back");
        GameRun.StepUntilScene("Menu");
        EngineHost.Step();
        Assert.True(Named("Practice Song").activeSelf);
        Assert.Equal("Little Waltz\nPractice Room", TextOf("Practice Song Text"));

        Tap("Practice");
        GameRun.StepUntilScene("Game");
        Assert.True(GameInfo.isPracticeMode);
        // Same object, so the game plays the song of the exercise that practice picked.
        Assert.Same(ExercisesHandlerSingleton.Instance.currentExercise.songInfo, GameInfo.selectedSong);
    }

    [Fact]
    public void MenuLanguageButtonsSwitchLanguageAndReload()
    {
        StartAt("Menu");
        // Marked shown so that each reload through Startup lands on Menu rather than the tutorial.
        PrivariaPlayerPrefs.SetHasShownTutorial(true);
        Assert.True(Named("Language").activeSelf);
        // English goes last, so the saved preference ends as "en". The Tuner label shows that the
        // reload used the new language.
        foreach (var (language, tuner) in new[] { ("Russian", "Тюнер"), ("English", "Tuner") })
        {
            Tap("Language");
            Tap(language);
            GameRun.StepUntilScene("Startup");
            GameRun.StepUntilScene("Menu");
            EngineHost.Step();
            Assert.Equal(tuner, TextOf("Tuner"));
        }
        Assert.Equal("en", PrivariaPlayerPrefs.GetPreferredLocalization());
    }

    [Fact]
    public void DebugMenuButtonsDoWhatTheySay()
    {
        StartAt("DebugMenu");
        // Each tap schedules its reminder, even when the onboarding has already scheduled it once.
        PrivariaPlayerPrefs.SetHasScheduledTutorialNotification(true);
        PrivariaPlayerPrefs.SetHasScheduledIdleNotification(true);
        Tap("Schedule Tutorial Notification");
        Tap("Schedule Idle Notification");
        Assert.Equal(new int?[] { TutorialReminder, IdleReminder }, Reminders());
        Assert.Equal("Idle Notification has been scheduled", TextOf("Done Popup"));
        Tap("Cancel All Notifications");
        Assert.Empty(Reminders());

        PrivariaPlayerPrefs.SetGoalAnnotationId("song.9.annotation.0");
        Tap("Reset Preferences");
        Assert.Equal("", PrivariaPlayerPrefs.GetGoalAnnotationId());
        LocalizationManager.Instance.SetPreferredLocalization(LocalizationManager.PreferredLocalization.Russian);
        Tap("Reset Language");
        Assert.Equal(LocalizationManager.PreferredLocalization.English, LocalizationManager.Instance.preferredLocalization);

        PrivariaPlayerPrefs.SetHasShownTutorial(true);
        // This shows the Startup skip choice even though the tutorial was marked shown. Tapping
        // the same-named button there opens the slides.
        Tap("Show Tutorial");
        GameRun.StepUntilScene("Startup");
        Assert.True(EngineHost.StepUntil(() => Named("Skip Tutorial").activeSelf, 600));
        Tap("Show Tutorial");
        GameRun.StepUntilScene("TutorialSlides");
    }

    [Fact]
    public void TutorialReminderIsSwappedForIdleAndOneDueTodayIsCancelledOnOpen()
    {
        StartAt("TutorialSlides");
        EngineHost.Step(5 * 60 + 1);
        Tap("Start");
        // Start schedules only the tutorial reminder. Finishing the tutorial replaces it with the
        // idle one.
        Assert.Equal(new int?[] { TutorialReminder }, Reminders());
        TutorialInfo.FinishedShowingTutorial();
        Assert.Equal(new int?[] { IdleReminder }, Reminders());

        // Make the idle reminder due later today, and have it saved with that time.
        NotificationsManager.Instance.GetAllPendingNotifications()[0].Notification.DeliveryTime = DateTime.Today.AddDays(1).AddSeconds(-1);
        NotificationsManager.Instance.CancelTutorialNotification();
        // Reloading Menu with saved data kept must cancel the idle reminder that is now due today.
        GameRun.Start("Menu", keepData: true);
        Assert.Empty(Reminders());
    }

    /// <summary>
    /// Relies on ListSongs calling back before it returns, otherwise null comes back. An error is
    /// rethrown, so the test fails.
    /// </summary>
    static Privaria.Gateway.V1.Song[] BundledSongs()
    {
        Privaria.Gateway.V1.Song[] songs = null;
        APIClientSingleton.Instance.ListSongs(new Privaria.Gateway.V1.ListSongsRequest(), r => songs = r.Songs.ToArray(), e => throw e);
        return songs;
    }

    [Fact]
    public void SongsListShowsEverySongWithItsTracksAndBestScores()
    {
        StartAt("Menu");
        // Seven notes at 100 give the first track a best score of 100. The next track has no score
        // and shows 0%.
        APIClientSingleton.Instance.AddScore("song.9.annotation.0", new[] { "n1", "n2", "n3", "n4", "n5", "n6", "n7" }.ToDictionary(n => n, n => 100f));
        Tap("Songs");
        GameRun.StepUntilScene("SongsList");
        var songs = BundledSongs();
        var cells = UnityEngine.Object.FindObjectsOfType<SongCell>();
        Assert.Equal(songs.Select(s => s.DisplayName), cells.Select(c => c.GetComponentInChildren<TextMeshProUGUI>().text.Split(" <")[0]));
        var tracks = UnityEngine.Object.FindObjectsOfType<SongCellAnnotation>();
        Assert.Equal(songs.SelectMany(s => s.Annotations).Select(a => a.Id), tracks.Select(t => t.annotation.Id));
        Assert.Equal("<color=#9DA9AE>100</color>%", tracks[0].transform.Find("score").GetComponent<TextMeshProUGUI>().text);
        Assert.Equal("0%", tracks[1].transform.Find("score").GetComponent<TextMeshProUGUI>().text);

        // Hiding tracks keeps the songs; a cell's arrow points up while its tracks show.
        Named("Show Tracks").GetComponent<Toggle>().isOn = false;
        Assert.All(tracks, t => Assert.False(t.gameObject.activeSelf));
        // Angles are compared to three decimals: 0 while the tracks are hidden, 180 while they
        // show.
        Assert.Equal(0, Named("Expand Arrow").transform.eulerAngles.z, 3);
        Named("Show Tracks").GetComponent<Toggle>().isOn = true;
        Assert.All(tracks, t => Assert.True(t.gameObject.activeSelf));
        Assert.Equal(180, Named("Expand Arrow").transform.eulerAngles.z, 3);
    }

    /// <summary>
    /// Opens a song by its index in the list's song array, which hides the list, then taps the
    /// given track cell to open the track popup. An unknown id gives index -1.
    /// </summary>
    static void ChooseTrack(string songId, int track)
    {
        StartAt("SongsList");
        var list = GameRun.Find<SongsListController>();
        list.OnSongCellSelected(Array.FindIndex(SongsListInfo.songs, s => s.id == songId));
        Assert.False(Named("Songs List").activeSelf);
        UnityEngine.Object.FindObjectsOfType<ChooseAnnotationCell>()[track].button.onClick.Invoke();
        Assert.True(Named("Track Popup").activeSelf);
    }

    [Fact]
    public void ChoosingASongAndTrackPlaysIt()
    {
        ChooseTrack("song.9", 2);
        Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<ChooseAnnotationCell>().Length);
        Tap("Play");
        GameRun.StepUntilScene("Game");
        Assert.Equal("song.9", GameInfo.selectedSong.id);
        Assert.Equal("song.9.annotation.2", GameInfo.selectedSong.selectedAnnotation.Id);
        Assert.False(GameInfo.isPracticeMode);
    }

    [Fact]
    public void PracticeFromTheListSetsTheGoalAndOpensPractice()
    {
        ChooseTrack("song.13", 0);
        Tap("Practice");
        GameRun.StepUntilScene("Game");
        Assert.Equal("song.13.annotation.0", PrivariaPlayerPrefs.GetGoalAnnotationId());
        Assert.True(GameInfo.isPracticeMode);
        // Practice from the list marks that origin, sets the goal and starts the game in practice
        // mode.
        Assert.True(PracticeInfo.selectedFromSongsList);
    }

    [Fact]
    public void TunerOpensOnTopOfTheListAndItsBackButtonReturns()
    {
        StartAt("SongsList");
        Tap("Tuner");
        // The tuner must become active within 60 steps while the list scene stays loaded beneath
        // it, with its list hidden.
        Assert.True(EngineHost.StepUntil(() => GameRun.ActiveScene == "Tuner", 60));
        Assert.True(SceneManager.GetSceneByName("SongsList").isLoaded);
        Assert.False(Named("Songs List").activeInHierarchy);

        GameRun.Find<TunerController>().OnBackButtonPressed();
        Assert.True(EngineHost.StepUntil(() => Named("Songs List").activeInHierarchy, 60));
        Assert.False(SceneManager.GetSceneByName("Tuner").isLoaded);
        Assert.Equal("SongsList", GameRun.ActiveScene);
        // After Back, the tuner scene is unloaded, the list shows again and the main camera's
        // audio listener is enabled.
        Assert.True(Camera.main.GetComponent<AudioListener>().enabled);
    }
}
