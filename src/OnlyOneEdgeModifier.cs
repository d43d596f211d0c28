/*
 * A procedural-image modifier that rounds only the two corners along one chosen edge, using the
 * same radius for both and leaving the other two corners square.
 */
using UnityEngine;
using UnityEngine.UI.ProceduralImage;

/// <summary>
/// This modifier lets you customize only one edge
/// </summary>
[ModifierID("Only One Edge")]
public class OnlyOneEdgeModifier : ProceduralImageModifier
{
    public enum ProceduralImageEdge
    {
        Top,
        Bottom,
        Left,
        Right,
    }

    [SerializeField] private float radius;
    [SerializeField] private ProceduralImageEdge side;

    public float Radius { get { return radius; } set { radius = value; } }
    public ProceduralImageEdge Side { get { return side; } set { side = value; } }

    public override Vector4 CalculateRadius(Rect imageRect)
    {
        // Components follow corner order x top-left, y top-right, z bottom-right, w bottom-left,
        // so each edge sets its two adjacent corners.
        switch (side)
        {
            case ProceduralImageEdge.Top:
                return new Vector4(radius, radius, 0f, 0f);
            case ProceduralImageEdge.Right:
                return new Vector4(0f, radius, radius, 0f);
            case ProceduralImageEdge.Bottom:
                return new Vector4(0f, 0f, radius, radius);
            case ProceduralImageEdge.Left:
                return new Vector4(radius, 0f, 0f, radius);
            // Reached only for a value outside the four named edges, in which case all corners
            // stay square.
            default:
                return new Vector4(0f, 0f, 0f, 0f);
        }
    }
}
