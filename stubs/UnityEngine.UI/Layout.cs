// Stand-in for uGUI's LayoutElement and CanvasScaler. The scaler sets its Canvas's scale factor from the screen
// size (scale with screen size, matching width or height); layout groups are not run.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class LayoutElement : UIBehaviour
    {
        public float minHeight { get; set; } = -1f;
        public float preferredWidth { get; set; } = -1f;
    }

    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize }
        public ScaleMode uiScaleMode { get; set; }
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
        public float matchWidthOrHeight { get; set; }
        public float scaleFactor { get; set; } = 1f;

        void OnEnable() => Handle();
        void Update() => Handle();

        void Handle()
        {
            float f = scaleFactor;
            if (uiScaleMode == ScaleMode.ScaleWithScreenSize)
            {
                float w = Mathf.Log(Screen.width / referenceResolution.x, 2), h = Mathf.Log(Screen.height / referenceResolution.y, 2);
                f = Mathf.Pow(2, Mathf.Lerp(w, h, matchWidthOrHeight));
            }
            GetComponent<Canvas>().scaleFactor = f;
        }
    }
}
