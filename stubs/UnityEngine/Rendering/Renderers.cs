// Stand-in for UnityEngine's Renderer, SpriteRenderer, LineRenderer and TextMesh: they keep their state and report
// bounds from the sprite size and the transform; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material m_Material;
        [NonSerialized] bool m_OwnMaterial; // a copy's first read makes its own material again
        public bool enabled { get; set; } = true;

        // The first read gives this renderer its own copy of the material it was given, as the engine does.
        public Material material
        {
            get
            {
                if (!m_OwnMaterial) { m_Material = m_Material == null ? new Material() : new Material(m_Material); m_OwnMaterial = true; }
                return m_Material;
            }
            set { m_Material = value; m_OwnMaterial = false; }
        }

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        // World-space box around a local box, through the transform's matrix.
        internal Bounds WorldBounds(Bounds local)
        {
            var m = transform.localToWorldMatrix;
            Vector3 min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue;
            for (int i = 0; i < 8; i++)
            {
                var corner = local.center + Vector3.Scale(local.extents, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                var p = m.MultiplyPoint3x4(corner);
                min = Vector3.Min(min, p); max = Vector3.Max(max, p);
            }
            return new Bounds((min + max) * 0.5f, max - min);
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        Sprite m_Sprite;
        Vector2 m_Size;
        public Color color { get; set; } = Color.white;
        public Sprite sprite
        {
            get => m_Sprite;
            set { m_Sprite = value; if (value != null) m_Size = value.bounds.size; }
        }
        // Follows the sprite (simple draw mode: setting it changes nothing drawn).
        public Vector2 size { get => m_Size; set => m_Size = value; }

        public override Bounds bounds =>
            m_Sprite == null ? new Bounds(transform.position, Vector3.zero) : WorldBounds(m_Sprite.bounds);
    }

    public sealed class LineRenderer : Renderer
    {
        readonly List<Vector3> m_Positions = new List<Vector3> { Vector3.zero, new Vector3(0, 0, 1) };
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public bool useWorldSpace { get; set; } = true;

        public int positionCount
        {
            get => m_Positions.Count;
            set
            {
                if (value < m_Positions.Count) m_Positions.RemoveRange(value, m_Positions.Count - value);
                while (m_Positions.Count < value) m_Positions.Add(Vector3.zero);
            }
        }
        public Vector3 GetPosition(int index) => m_Positions[index];
        public void SetPosition(int index, Vector3 position) => m_Positions[index] = position;
        // Only the first positionCount entries are taken, as the engine does.
        public void SetPositions(Vector3[] positions)
        {
            for (int i = 0; i < Math.Min(positions.Length, m_Positions.Count); i++) m_Positions[i] = positions[i];
        }
    }

    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }
}
