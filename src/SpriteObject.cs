/*
 * Wraps the SpriteRenderer on the same object and resizes it by adjusting local scale so that its
 * rendered world bounds reach a target size. It also exposes the bounds size, local position,
 * local scale and color. Every getter and setter reads the SpriteRenderer or transform live, so
 * nothing is cached between calls.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(SpriteRenderer))]
public class SpriteObject : MonoBehaviour
{
    /// <summary>
    /// World-space bounds, so parent scaling is included, not just this object's local scale.
    /// </summary>
    public float actualWidth
    {
        get
        {
            return GetComponent<SpriteRenderer>().bounds.size.x;
        }
    }
    public float actualHeight
    {
        get
        {
            return GetComponent<SpriteRenderer>().bounds.size.y;
        }
    }
    public Vector3 localPosition
    {
        get
        {
            return transform.localPosition;
        }
        set
        {
            transform.localPosition = value;
        }
    }
    public Vector3 localScale
    {
        get
        {
            return transform.localScale;
        }
        set
        {
            transform.localScale = value;
        }
    }
    public Color color
    {
        get
        {
            return GetComponent<SpriteRenderer>().color;
        }
        set
        {
             GetComponent<SpriteRenderer>().color = value;
        }
    }
    /// <summary>
    /// Width and height are applied independently, so the sprite can end up with a different aspect
    /// ratio.
    /// </summary>
    public void SetSize(Vector2 size)
    {
        PrivariaLogger.Log("SET SIZE: " + size);
        SetWidth(size.x);
        SetHeight(size.y);
    }

    public void SetWidth(float width)
    {
        float spriteWidth = GetComponent<SpriteRenderer>().bounds.size.x;
        if (GetComponent<SpriteRenderer>().sprite == null)
        {
            PrivariaLogger.Log("Trying to set width when SpriteObject has no Sprite!");
            spriteWidth = 1;
        }
        Vector3 localScale = this.localScale;
        // Scale per world unit of the current bounds. With scale.x 2 and bounds 4 this gives 0.5,
        // so a width of 6 yields scale.x 3. Without a sprite the bounds count as 1, so scale.x is
        // simply multiplied by width.
        float oldScale = localScale.x / spriteWidth;
        localScale.x = width * oldScale;
        this.localScale = localScale;
    }

    public void SetHeight(float height)
    {
        float spriteHeight = GetComponent<SpriteRenderer>().bounds.size.y;
        if (GetComponent<SpriteRenderer>().sprite == null)
        {
            PrivariaLogger.Log("Trying to set height when SpriteObject has no Sprite!");
            spriteHeight = 1;
        }
        Vector3 localScale = this.localScale;
        // Same ratio as SetWidth on the y axis. With scale.y 1 and bounds 2 this gives 0.5, so a
        // height of 5 yields 2.5.
        float oldScale = localScale.y / spriteHeight;
        localScale.y = height * oldScale;
        this.localScale = localScale;
    }

    /// <summary>
    /// Moves only the given fraction of the way toward height; scale 0 leaves it unchanged and
    /// scale 1 reaches it, so from 2 to 4 with scale 0.5 the height becomes 3. Without a sprite the
    /// bounds size is treated as 1.
    /// </summary>
    public void SetHeight(float height, float scale)
    {
        float spriteHeight = GetComponent<SpriteRenderer>().bounds.size.y;
        if (GetComponent<SpriteRenderer>().sprite == null)
        {
            spriteHeight = 1;
        }
        float deltaHeight = height - spriteHeight;
        float newHeight = spriteHeight + deltaHeight * scale;
        // The factor is relative to the current rendered height and multiplies the existing y
        // scale, rather than setting an absolute scale.
        float newScale = newHeight / spriteHeight;
        Vector3 localScale = this.localScale;
        localScale.y = localScale.y * newScale;
        this.localScale = localScale;
    }

    public void SetPosition(Vector2 position)
    {
        // Keeps the current z so that draw depth is unaffected.
        localPosition = new Vector3(position.x, position.y, localPosition.z);
    }

    public void SetLocalXPosition(float x)
    {
        Vector3 localPosition = transform.localPosition;
        localPosition.x = x;
        // Assigns through the property so that only the x axis changes.
        this.localPosition = localPosition;
    }
    public void SetLocalYPosition(float y)
    {
        Vector3 localPosition = transform.localPosition;
        localPosition.y = y;
        this.localPosition = localPosition;
    }
    public void SetLocalZPosition(float z)
    {
        Vector3 localPosition = transform.localPosition;
        localPosition.z = z;
        this.localPosition = localPosition;
    }
    public void SetColor(Color color)
    {
        this.color = color;
    }
}
