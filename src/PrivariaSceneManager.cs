/*
 * Each load, additive load, unload and lookup turns the PrivariaScene value into a name through
 * NameForScene and hands it to Unity's SceneManager. The additive load and the unload return their
 * AsyncOperation so callers can wait for completion. SetActiveScene takes a Unity Scene, such as
 * one returned by GetScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Maps PrivariaScene values to the scene names in the build settings. Renaming a scene asset
/// requires updating NameForScene.
/// </summary>
public class PrivariaSceneManager
{
  public static void LoadScene(PrivariaScene scene)
  {
    // Single-mode load: Unity unloads the currently loaded scenes and replaces them with this one.
    SceneManager.LoadScene(NameForScene(scene));
  }

  public static AsyncOperation AddSceneAsync(PrivariaScene scene)
  {
    return SceneManager.LoadSceneAsync(NameForScene(scene), LoadSceneMode.Additive);
  }

  public static AsyncOperation UnloadSceneAsync(PrivariaScene scene)
  {
    return SceneManager.UnloadSceneAsync(NameForScene(scene));
  }

  public static Scene GetScene(PrivariaScene scene)
  {
    // Unity returns an invalid Scene if no loaded scene has this name.
    return SceneManager.GetSceneByName(NameForScene(scene));
  }

  public static void SetActiveScene(Scene scene)
  {
    SceneManager.SetActiveScene(scene);
  }

  public static string NameForScene(PrivariaScene scene)
  {
    switch (scene)
    {
      case PrivariaScene.Menu:
        return "Menu";
      case PrivariaScene.Songs:
        // The enum name and the scene name differ here.
        return "SongsList";
      case PrivariaScene.Game:
        return "Game";
      case PrivariaScene.Tuner:
        return "Tuner";
      case PrivariaScene.GameOver:
        return "GameOver";
      case PrivariaScene.Training:
        return "Training";
      case PrivariaScene.TutorialSlides:
        return "TutorialSlides";
      case PrivariaScene.TutorialSkillLevel:
        return "TutorialSkillLevel";
      case PrivariaScene.TutorialSongsList:
        return "TutorialSongsList";
      case PrivariaScene.Attributions:
        return "Attributions";
      case PrivariaScene.Startup:
        return "Startup";
      case PrivariaScene.DebugMenu:
        return "DebugMenu";
      default:
        // Unmapped enum values give an empty name, which SceneManager cannot load.
        return "";
    }
  }
}
