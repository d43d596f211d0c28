/// <summary>
/// The game's scenes; PrivariaSceneManager.NameForScene gives each one's scene name.
/// </summary>
public enum PrivariaScene
{
    Startup,
    TutorialSlides,
    TutorialSkillLevel,
    TutorialSongsList,
    Menu,
    Songs,
    Game,
    GameOver,
    Tuner,
    Training,
    Attributions,
    DebugMenu,
}
