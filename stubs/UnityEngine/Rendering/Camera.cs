// Stand-in for UnityEngine's Camera: projection settings and the viewport/screen/world conversions, computed from
// the camera's transform (orthographic or perspective); nothing is drawn.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        float? m_Aspect;
        Matrix4x4? m_Projection;

        // A 2D project's cameras are orthographic, size 5.
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public int cullingMask { get; set; } = -1;

        // The enabled camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (var c in FindObjectsOfType<Camera>()) if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        /// <summary>
        /// pixelWidth and pixelHeight are always the full screen size here, whereas Unity gives the
        /// size of the camera's own pixel rect, which is smaller when its viewport rect does not
        /// cover the screen.
        /// </summary>
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect { get => m_Aspect ?? (pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f); set => m_Aspect = value; }

        public Matrix4x4 projectionMatrix
        {
            get => m_Projection ?? (orthographic ? Ortho() : Perspective());
            set => m_Projection = value;
        }

        Matrix4x4 Ortho()
        {
            float h = orthographicSize, w = h * aspect, n = nearClipPlane, f = farClipPlane;
            var m = Matrix4x4.identity;
            m[0, 0] = 1f / w; m[1, 1] = 1f / h; m[2, 2] = -2f / (f - n); m[2, 3] = -(f + n) / (f - n);
            return m;
        }
        Matrix4x4 Perspective()
        {
            float t = 1f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f), n = nearClipPlane, f = farClipPlane;
            var m = new Matrix4x4();
            m[0, 0] = t / aspect; m[1, 1] = t; m[2, 2] = -(f + n) / (f - n); m[2, 3] = -2f * f * n / (f - n); m[3, 2] = -1f;
            return m;
        }

        // Half the view's height at distance z in front of the camera.
        float HalfHeight(float z) => orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f);

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float h = HalfHeight(v.z);
            var local = new Vector3((v.x - 0.5f) * 2f * h * aspect, (v.y - 0.5f) * 2f * h, v.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = HalfHeight(local.z);
            if (h == 0f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3(local.x / (2f * h * aspect) + 0.5f, local.y / (2f * h) + 0.5f, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z));
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var v = WorldToViewportPoint(p);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }
    }
}
