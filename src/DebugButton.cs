/*
 * Lets a button open the debug menu scene only in development builds; in other builds no listener
 * is added and the Button component is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class DebugButton : MonoBehaviour
{
    private void Awake()
    {
        bool isDebug = Debug.isDebugBuild;

        Button button = GetComponent<Button>();
        if (isDebug)
        {
            button.onClick.AddListener(() => OnDebugButtonPressed());
        }
        button.enabled = isDebug;
    }

    private void OnDebugButtonPressed()
    {
        if (Debug.isDebugBuild)
        {
            PrivariaSceneManager.LoadScene(PrivariaScene.DebugMenu);
        }        
    }
}
