// Stand-in for the Procedural UI Image plug-in: an Image with rounded corners whose radii come from the
// ProceduralImageModifier on the same object; it shows the plug-in's default sprite. Nothing is drawn.
using System;
using UnityEngine;

namespace UnityEngine.UI.ProceduralImage
{
    [ExecuteInEditMode]
    public class ProceduralImage : Image
    {
        public ProceduralImageModifier Modifier => GetComponent<ProceduralImageModifier>();

        // Corner radii for the current rect (top left, top right, bottom right, bottom left).
        public Vector4 Radius => Modifier != null ? Modifier.CalculateRadius(rectTransform.rect) : Vector4.zero;

        void OnEnable()
        {
            if (sprite == null) sprite = Resources.Load<Sprite>("procedural_ui_image_default_sprite");
        }
    }

    [DisallowMultipleComponent]
    public abstract class ProceduralImageModifier : MonoBehaviour
    {
        public abstract Vector4 CalculateRadius(Rect imageRect);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ModifierID : Attribute
    {
        public string Name { get; }
        public ModifierID(string name) { Name = name; }
    }
}
