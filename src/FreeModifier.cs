using UnityEngine;
using UnityEngine.UI.ProceduralImage;

/// <summary>
/// This modifier lets you customize the corners' radius, by setting a vector of the radii, one for each corner (being x, y, z and w the radii of the top left, top right, bottom right and bottom left corners radii)
/// </summary>
[ModifierID("Free")]
public class FreeModifier : ProceduralImageModifier
{
    [SerializeField] private Vector4 radius;
    public Vector4 Radius { get { return radius; } set { radius = value; } }

    /// <summary>
    /// Returns the stored radii as they are. The rect is ignored, so the corners keep their size
    /// when the image resizes.
    /// </summary>
    public override Vector4 CalculateRadius(Rect imageRect)
    {
        return radius;
    }

    // Limit the values of the radii to avoid negative values.
    protected void OnValidate()
    {
        // Negative radii entered in the Inspector are clamped to zero.
        radius.x = Mathf.Max(0, radius.x);
        radius.y = Mathf.Max(0, radius.y);
        radius.z = Mathf.Max(0, radius.z);
        radius.w = Mathf.Max(0, radius.w);
    }
}
