/*
 * Each frame, also in the editor, replaces the main camera's projection with an off-centre
 * perspective frustum. The frustum is built from the left, right, top and bottom fields and the
 * camera's own clip planes. When there is no main camera, it does nothing.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraMatrixOffset : MonoBehaviour
{
    public float left = -0.2f;
    public float right = 0.02f;
    public float top = 0.2f;
    public float bottom = -0.2f;
    void LateUpdate()
    {
        Camera cam = Camera.main;
        if (cam == null) return;

        cam.projectionMatrix = PerspectiveOffCenter(left, right, bottom, top, cam.nearClipPlane, cam.farClipPlane);
    }

    /// <summary>
    /// Builds an OpenGL-style off-centre perspective matrix whose left, right, bottom and top are
    /// frustum extents at the near plane. Equal left and right, or equal top and bottom, give
    /// infinite entries.
    /// </summary>
    static Matrix4x4 PerspectiveOffCenter(float left, float right, float bottom, float top, float near, float far)
    {
        float x = 2.0F * near / (right - left);
        float y = 2.0F * near / (top - bottom);
        // a and b shift the frustum centre. With the defaults, a = (0.02 − 0.2) / (0.02 + 0.2) ≈
        // −0.82.
        float a = (right + left) / (right - left);
        float b = (top + bottom) / (top - bottom);
        float c = -(far + near) / (far - near);
        float d = -(2.0F * far * near) / (far - near);
        float e = -1.0F;
        Matrix4x4 m = new Matrix4x4();
        m[0, 0] = x; m[0, 1] = 0; m[0, 2] = a; m[0, 3] = 0;
        m[1, 0] = 0; m[1, 1] = y; m[1, 2] = b; m[1, 3] = 0;
        m[2, 0] = 0; m[2, 1] = 0; m[2, 2] = c; m[2, 3] = d;
        m[3, 0] = 0; m[3, 1] = 0; m[3, 2] = e; m[3, 3] = 0;
        return m;
    }
}
