/*
 * Builds the skill scene on one canvas. One box holds four level buttons and another holds
 * Fingerstyle, Plectrum and Back, each wired to a TutorialSkillController method. Both boxes are
 * handed to the controller as its two containers.
 */
using UnityEngine;

namespace Host
{
    public static partial class SceneTable
    {
        /// <summary>
        /// Two panels: the four skill levels (TutorialSkillLevel order), then the two guitar styles
        /// with a back button to the levels.
        /// </summary>
        static void TutorialSkillLevel()
        {
            var skill = Root<TutorialSkillController>("Tutorial Skill Controller");
            var canvas = ScreenUi.Canvas();
            var levels = ScreenUi.Box(canvas, "Skill Level");
            string[] levelNames = { "Never Played", "Beginner", "Intermediate", "Pro" };
            for (int i = 0; i < levelNames.Length; i++)
            {
                // Copying i gives each lambda its own level from 0 to 3; capturing the shared loop
                // variable would make every button pass 4.
                int level = i;
                ScreenUi.Button(levels, levelNames[i], () => skill.OnSelectedSkillLevel(level));
            }
            var styles = ScreenUi.Box(canvas, "Guitar Style");
            // The style is passed as the enum's int value, not as the enum itself.
            ScreenUi.Button(styles, "Fingerstyle", () => skill.OnSelectedGuitarStyle((int)TutorialInfo.TutorialGuitarStyle.Fingerstyle));
            ScreenUi.Button(styles, "Plectrum", () => skill.OnSelectedGuitarStyle((int)TutorialInfo.TutorialGuitarStyle.Plectrum));
            ScreenUi.Button(styles, "Back", skill.OnPressedBackButton);

            Set(skill, "skillLevelContainer", levels.gameObject);
            Set(skill, "guitarStyleContainer", styles.gameObject);
        }
    }
}
