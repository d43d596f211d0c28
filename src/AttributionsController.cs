/*
 * Returns from the attributions screen to the menu scene when back is pressed.
 */
using UnityEngine;

public class AttributionsController : MonoBehaviour
{
    public void OnBackButtonPressed()
    {
        PrivariaSceneManager.LoadScene(PrivariaScene.Menu);
    }
}
