/*
 * Runs the tutorial step that chooses a skill level, then a guitar style, showing one of two
 * containers at a time. Choices arrive as ints from the UI, are kept only if defined in their
 * enum, and go into TutorialInfo. A style choice also sends both choices to the API client, loads
 * tutorial song annotations and changes scene: always to the song list while NO_ABTEST is true,
 * otherwise by A/B group.
 */
using UnityEngine;

public class TutorialSkillController : MonoBehaviour
{
    [SerializeField] private GameObject skillLevelContainer;
    [SerializeField] private GameObject guitarStyleContainer;

    private static bool NO_ABTEST = true;
    private string ABGroup;

    void Start()
    {
        // A user who already chose a style starts on the style container.
        ToggleContainersVisibility(!TutorialInfo.hasSelectedGuitarStyle);
       
        // Read once here; only the A/B path uses it.
        ABGroup = APIClientSingleton.Instance.GetABGroup();
    }


    private void ToggleContainersVisibility(bool showSkillLevel)
    {
        skillLevelContainer.SetActive(showSkillLevel);
        guitarStyleContainer.SetActive(!showSkillLevel);
    }

    public void OnSelectedSkillLevel(int level)
    {
        // Undefined values from the UI are dropped with nothing logged or stored.
        if (System.Enum.IsDefined(typeof(TutorialInfo.TutorialSkillLevel), level))
        {
            PrivariaFirebase.LogEvent("tutorial_select_skill_level", "skill_level", level.ToString());
            TutorialInfo.TutorialSkillLevel skillLevel = (TutorialInfo.TutorialSkillLevel)level;
            PrivariaLogger.Log("SELECTED SKILL LEVEL: " + skillLevel);
            TutorialInfo.skillLevel = skillLevel;
            TutorialInfo.hasSelectedSkillLevel = true;
            ToggleContainersVisibility(false);
        }
    }

    public void OnSelectedGuitarStyle(int style)
    {
        if (System.Enum.IsDefined(typeof(TutorialInfo.TutorialGuitarStyle), style))
        {
            PrivariaFirebase.LogEvent("tutorial_select_style", "style", style.ToString());
            TutorialInfo.TutorialGuitarStyle selectedStyle = (TutorialInfo.TutorialGuitarStyle)style;
            TutorialInfo.guitarStyle = selectedStyle;
            TutorialInfo.hasSelectedGuitarStyle = true;

            // Skill level comes from TutorialInfo, which may hold a value chosen on an earlier
            // visit when this one opened on the style step.
            APIClientSingleton.Instance.SetUserSkillLevel(TutorialInfo.skillLevel);
            APIClientSingleton.Instance.SetPreferredRightHandStyle(selectedStyle);

            TutorialInfo.songAnnotations = APIClientSingleton.Instance.GetTutorialSongAnnotations();

            if (NO_ABTEST)
            {
                PrivariaSceneManager.LoadScene(PrivariaScene.TutorialSongsList);
            } else
            {
                if (!string.IsNullOrEmpty(ABGroup))
                {
                    // Case is ignored; an empty group, or one other than a or b, changes no scene.
                    if (ABGroup.ToLower() == "a")
                    {
                        PrivariaSceneManager.LoadScene(PrivariaScene.TutorialSongsList);

                    }
                    else if (ABGroup.ToLower() == "b")
                    {
                        TutorialInfo.selectedSongAnnotation = APIClientSingleton.Instance.SelectSongForTutorial();
                        TutorialInfo.selectedSongAnnotation = new APIClient.SongAnnotation(
                        TutorialInfo.selectedSongAnnotation.songId,
                        TutorialInfo.selectedSongAnnotation.annotationId);
                        // Not awaited: the success callback is empty and errors are only logged,
                        // so the tuner loads either way.
                        ExercisesHandlerSingleton.Instance.SetCurrentGoalSong(
                                    TutorialInfo.selectedSongAnnotation.songId,
                                    TutorialInfo.selectedSongAnnotation.annotationId,
                                    () =>
                                    {
                                    },
                                    (_e) =>
                                    {
                                        PrivariaLogger.Log("Got Error: " + _e);
                                    });

                        TunerInfo.tunerReturnScene = PrivariaScene.TutorialSkillLevel;
                        PrivariaSceneManager.LoadScene(PrivariaScene.Tuner);
                    }
                }
            }
            

        }
    }

    public void OnPressedBackButton()
    {
        // Goes back a step without clearing the saved choices.
        ToggleContainersVisibility(true);
    }

}
