/*
 * Holds static tutorial state shared across scenes: the player's style and skill choices, song
 * annotations and whether the tutorial is currently running. Finishing the tutorial saves the
 * shown flag and replaces the tutorial notification with an idle one.
 */
using Privaria.Gateway.V1;

public class TutorialInfo {
    public enum TutorialGuitarStyle {
        Fingerstyle,
        Plectrum
    }

    public enum TutorialSkillLevel {
        NeverPlayed,
        Beginner,
        Intermediate,
        Pro
    }

    private static string HasShownTutorialKey = "HasShownTutorial";

    public static TutorialGuitarStyle guitarStyle;
    public static TutorialSkillLevel skillLevel;

    public static bool hasSelectedGuitarStyle = false;
    public static bool hasSelectedSkillLevel = false;

    /// <summary>
    /// Read from the prefs on each use, so writes through SetHasShownTutorial are seen at once.
    /// </summary>
    public static bool hasShownTutorial => PrivariaPlayerPrefs.HasShownTutorial();

    public static APIClient.SongAnnotation[] songAnnotations;
    public static APIClient.SongAnnotation selectedSongAnnotation;

    static bool _isShowingTutorial = false;
    /// <summary>
    /// Read-only; only StartedShowingTutorial and FinishedShowingTutorial change it.
    /// </summary>
    public static bool isShowingTutorial {
        get {
            return _isShowingTutorial;
        }
    }

    public static void StartedShowingTutorial() {
        TutorialInfo._isShowingTutorial = true;
    }

    public static void FinishedShowingTutorial() {
        TutorialInfo._isShowingTutorial = false;

        PrivariaPlayerPrefs.SetHasShownTutorial(true);

        NotificationsManager.Instance.CancelTutorialNotification();
        NotificationsManager.Instance.ScheduleIdleNotification();
    }
}
