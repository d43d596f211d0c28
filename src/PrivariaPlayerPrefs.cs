/*
 * Stores user settings and flags in Unity PlayerPrefs, each getter and setter pair sharing one key
 * field. Booleans are saved as the strings "True" or "False" and read back with bool.Parse,
 * defaulting to false.ToString() when the key is absent. String settings default to an empty
 * string. Renaming a key string makes values saved under the old key unreachable.
 */
using UnityEngine;

public class PrivariaPlayerPrefs : MonoBehaviour
{
  public static void DeleteAll()
  {
    // Clears every PlayerPrefs key, including any written outside this class.
    PlayerPrefs.DeleteAll();
  }

  private static string HasShownTutorialKey = "HasShownTutorial";
  public static bool HasSentMicInfoEvent()
  {
    // MicInfoEventKey is declared further down; that is fine because it is read only when the
    // method runs, after static initialization.
    return bool.Parse(PlayerPrefs.GetString(MicInfoEventKey, false.ToString()));
  }

  public static void SetHasSentMicInfoEvent(bool hasShown)
  {
    PlayerPrefs.SetString(MicInfoEventKey, hasShown.ToString());
  }

  public static bool HasShownTutorial()
  {
    // bool.Parse accepts "True" or "False" case-insensitively; any other stored string makes it
    // throw FormatException.
    return bool.Parse(PlayerPrefs.GetString(HasShownTutorialKey, false.ToString()));
  }

  public static void SetHasShownTutorial(bool hasShown)
  {
    PlayerPrefs.SetString(HasShownTutorialKey, hasShown.ToString());
  }

  private static string PreferredLocalizationKey = "PreferredLocalization";
  public static string GetPreferredLocalization()
  {
    // Returns an empty string when no localization has been saved.
    return PlayerPrefs.GetString(PreferredLocalizationKey, "");
  }

  public static void SetPreferredLocalization(string localization)
  {
    PlayerPrefs.SetString(PreferredLocalizationKey, localization);
  }

  private static string PreferredRightHandStyleKey = "preferredRightHandStyle";
  public static string GetPreferredRightHandStyle()
  {
    return PlayerPrefs.GetString(PreferredRightHandStyleKey, "");
  }

  public static void SetPreferredRightHandStyle(string style)
  {
    PlayerPrefs.SetString(PreferredRightHandStyleKey, style);
  }

  private static string UserSkillLevelKey = "userSkillLevel";
  public static string GetUserSkillLevel()
  {
    return PlayerPrefs.GetString(UserSkillLevelKey, "");
  }

  public static void SetUserSkillLevel(string skillLevel)
  {
    PlayerPrefs.SetString(UserSkillLevelKey, skillLevel);
  }

  private static string AccessTokenKey = "accessToken";
  public static string GetAccessToken()
  {
    // Returns an empty string when no token has been stored.
    return PlayerPrefs.GetString(AccessTokenKey, "");
  }

  public static void SetAccessToken(string token)
  {
    PlayerPrefs.SetString(AccessTokenKey, token);
  }

  private static string ABGroupKey = "abGroup";
  public static string GetABGroup()
  {
    return PlayerPrefs.GetString(ABGroupKey, "");
  }

  public static void SetABGroup(string group)
  {
    PlayerPrefs.SetString(ABGroupKey, group);
  }

  private static string GoalAnnotationIdKey = "goalAnnotationId";
  public static string GetGoalAnnotationId()
  {
    return PlayerPrefs.GetString(GoalAnnotationIdKey, "");
  }

  public static void SetGoalAnnotationId(string annotationId)
  {
    PlayerPrefs.SetString(GoalAnnotationIdKey, annotationId);
  }

  private static string GoalSongIdKey = "goalSongId";
  public static string GetGoalSongId()
  {
    return PlayerPrefs.GetString(GoalSongIdKey, "");
  }

  public static void SetGoalSongId(string songId)
  {
    PlayerPrefs.SetString(GoalSongIdKey, songId);
  }

  /// <summary>
  /// Shared by HasSentMicInfoEvent and SetHasSentMicInfoEvent near the top of the class.
  /// </summary>
  private static string MicInfoEventKey = "micInfoEvent";

  private static string HasScheduledTutorialNotificationKey = "HasScheduledTutorialNotification";
  public static bool HasScheduledTutorialNotification()
  {
    // Example: SetHasScheduledTutorialNotification(true) writes "True", which bool.Parse reads
    // back as true.
    return bool.Parse(PlayerPrefs.GetString(HasScheduledTutorialNotificationKey, false.ToString()));
  }

  public static void SetHasScheduledTutorialNotification(bool hasScheduled)
  {
    PlayerPrefs.SetString(HasScheduledTutorialNotificationKey, hasScheduled.ToString());
  }

  private static string HasScheduledIdleNotificationKey = "HasScheduledIdleNotification";

  public static bool HasScheduledIdleNotification()
  {
    return bool.Parse(PlayerPrefs.GetString(HasScheduledIdleNotificationKey, false.ToString()));
  }

  public static void SetHasScheduledIdleNotification(bool hasScheduled)
  {
    PlayerPrefs.SetString(HasScheduledIdleNotificationKey, hasScheduled.ToString());
  }
}
