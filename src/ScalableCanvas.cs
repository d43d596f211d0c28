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
        float screenRatio = defaultValue;
        //only runs once per run
        if (!hasRunOnce)
        {
            //adjust scale. Based on 0 is scaled on width and 1 is scaled on height
            if (Camera.main.aspect > aspectLimit)
            {
                screenRatio = 1f;
            }
            else
            {
                screenRatio = 0;
            }

            GetComponent<CanvasScaler>().matchWidthOrHeight = screenRatio;
            hasRunOnce = true;
            PrivariaLogger.Log("SET CANVAS SCALE");
        }
    }
}
