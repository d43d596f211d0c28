using UnityEngine;

public class BeatIndicator : MonoBehaviour
{
    public GameController gameController;
    public float showTime;
    public float hideTime;
    public bool isActive = false;

    /// <summary>
    /// Method for setting if is active
    /// </summary>
    public void SetActive(bool active)
    {
        isActive = active;
        gameObject.SetActive(active);
    }

    /// <summary>
    /// Method for getting if is active
    /// </summary>
    public bool IsActive()
    {
        return isActive;
    }

    // Start is called before the first frame update
    void Start()
    {
        if (gameController == null)
        {
            // Indicators spawned without a controller remove themselves on their first frame.
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Method for setting color
    /// </summary>
    public void SetColor(Color color)
    {
        gameObject.GetComponent<SpriteRenderer>().color = color;
    }
}
