/*
 * Tints a button's background and corner images with one colour at separate alphas, once at Start,
 * which ExecuteInEditMode also runs in the editor.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class ColorButton : MonoBehaviour
{
    // Visually changes the colors of the backgrounds of buttons that have a single background.

    [SerializeField] private Image background = null;
    [SerializeField] private Image corners = null;
    [SerializeField] private Color buttonColor = Color.clear;

    [SerializeField] float backgroundAlpha = 0.3f;
    [SerializeField] float cornersAlpha = 0.8f;

    private void ConfigureView()
    {
        // Each Color copy takes its own alpha: with the defaults, red gives 0.3 alpha behind and
        // 0.8 on the corners.
        Color backgroundColor = buttonColor;
        backgroundColor.a = backgroundAlpha;
        background.color = backgroundColor;

        Color cornersColor = buttonColor;
        cornersColor.a = cornersAlpha;
        corners.color = cornersColor;
    }

    void Start()
    {
        ConfigureView();
    }
}
