// Stand-in for UnityEngine's Canvas: a root screen-space canvas sizes its RectTransform to the screen divided by
// its scale factor, as the engine drives it.
namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        float m_ScaleFactor = 1f;
        public RenderMode renderMode { get; set; }
        public float scaleFactor { get => m_ScaleFactor; set { m_ScaleFactor = value; UpdateRect(); } }
        public bool isRootCanvas => transform.parent == null || transform.parent.GetComponentInParent<Canvas>(true) == null;

        void Awake() => UpdateRect();
        void Update() => UpdateRect();

        void UpdateRect()
        {
            if (renderMode == RenderMode.WorldSpace || !isRootCanvas || !(transform is RectTransform rt)) return;
            rt.sizeDelta = new Vector2(Screen.width, Screen.height) / m_ScaleFactor;
            rt.localScale = new Vector3(m_ScaleFactor, m_ScaleFactor, m_ScaleFactor);
        }
    }
}
