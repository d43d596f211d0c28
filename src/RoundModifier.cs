using UnityEngine;
using UnityEngine.UI.ProceduralImage;

/// <summary>
/// This modifier makes the Procedural Image full rounded.
/// </summary>
[ModifierID("Round")]
public class RoundModifier : ProceduralImageModifier
{
    public override Vector4 CalculateRadius(Rect imageRect)
    {
        // Half the shorter side makes a pill or a circle. For example, a 200x80 rect gives a
        // radius of 40 on every corner.
        float normalRadius = Mathf.Min(imageRect.width, imageRect.height) * 0.5f;
        return new Vector4(normalRadius, normalRadius, normalRadius, normalRadius);
    }
}
