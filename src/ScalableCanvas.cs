using UnityEngine;
using UnityEngine.UI;
using TMPro;


//Attach to CanvasScaler for auto scaling based on screen width or scale on Awake
public class ScalableCanvas : MonoBehaviour
{
    [SerializeField]
    private float defaultValue;
    [SerializeField]
    private float aspectLimit = 2;

    private bool hasRunOnce = false;

    private void Awake()
    {
        float matchWidthOrHeight = defaultValue;
        //only runs once per run
        if (!hasRunOnce)
        {
            //adjust scale. Based on 0 is scaled on width and 1 is scaled on height
            if (Camera.main.aspect > aspectLimit)
            {
                matchWidthOrHeight = 1f;
            }
            else
            {
                matchWidthOrHeight = 0;
            }

            GetComponent<CanvasScaler>().matchWidthOrHeight = matchWidthOrHeight;
            hasRunOnce = true;
            PrivariaLogger.Log("SET CANVAS SCALE");
        }
    }
}
