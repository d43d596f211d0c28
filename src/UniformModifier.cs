using UnityEngine;
using UnityEngine.UI.ProceduralImage;

/// <summary>
/// This modifier lets you customize the radius, being the same for all the corners.
/// </summary>
[ModifierID("Uniform")]
public class UniformModifier : ProceduralImageModifier
{
    [SerializeField] private float radius;
    public float Radius { get { return radius; } set { radius = value; } }

    /// <summary>
    /// One radius for all four corners. The rect size is ignored, so the radius stays fixed as the
    /// image resizes.
    /// </summary>
    public override Vector4 CalculateRadius(Rect imageRect)
    {
        float normalRadius = radius;
        return new Vector4(normalRadius, normalRadius, normalRadius, normalRadius);
    }
}
