// Stand-in for TextMesh Pro's TMP_Text: keeps text, colour, size and alignment as set. Nothing is
// drawn; a plain layout (rich-text tags dropped, each character half the font size wide and lines
// one font size high) fills textInfo and bounds whenever the text is set or ForceMeshUpdate is
// called, and raises the text-changed event.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        private static readonly Regex s_tags = new Regex("<[^>]*>");

        public Color color = Color.white;
        public float fontSize = 36f;
        public TextAlignmentOptions alignment;

        private string m_text = string.Empty;
        private readonly TMP_TextInfo m_textInfo = new TMP_TextInfo();
        private Bounds m_bounds;
        private float m_preferredWidth;

        public string text
        {
            get { return m_text; }
            set
            {
                m_text = value ?? string.Empty;
                ForceMeshUpdate();
            }
        }

        public float alpha
        {
            get { return color.a; }
            set { color.a = value; }
        }

        public TMP_TextInfo textInfo
        {
            get { return m_textInfo; }
        }

        /// <summary>Bounds of the visible characters of the last layout.</summary>
        public Bounds bounds
        {
            get { return m_bounds; }
        }

        /// <summary>Width of the longest line of the last layout.</summary>
        public float preferredWidth
        {
            get { return m_preferredWidth; }
        }

        /// <summary>Lays the text out again into textInfo and bounds.</summary>
        public void ForceMeshUpdate()
        {
            string plain = s_tags.Replace(m_text, string.Empty);
            float advance = fontSize * 0.5f;
            var chars = new TMP_CharacterInfo[plain.Length];
            var lines = new List<TMP_LineInfo>();
            var vertices = new List<Vector3>();
            Vector3 min = Vector3.zero, max = Vector3.zero;
            int line = 0, lineStart = 0;
            float x = 0f;
            m_preferredWidth = 0f;
            for (int i = 0; i < plain.Length; i++)
            {
                char c = plain[i];
                chars[i].bottomLeft = new Vector3(x, -(line + 1) * fontSize, 0f);
                chars[i].topRight = new Vector3(x + advance, -line * fontSize, 0f);
                chars[i].isVisible = !char.IsWhiteSpace(c);
                chars[i].vertexIndex = vertices.Count;
                if (chars[i].isVisible)
                {
                    Vector3 bl = chars[i].bottomLeft, tr = chars[i].topRight;
                    if (vertices.Count == 0)
                    {
                        min = bl;
                        max = tr;
                    }
                    min = new Vector3(System.Math.Min(min.x, bl.x), System.Math.Min(min.y, bl.y), 0f);
                    max = new Vector3(System.Math.Max(max.x, tr.x), System.Math.Max(max.y, tr.y), 0f);
                    vertices.Add(bl);
                    vertices.Add(new Vector3(bl.x, tr.y, 0f));
                    vertices.Add(tr);
                    vertices.Add(new Vector3(tr.x, bl.y, 0f));
                }
                if (c != '\n')
                    x += advance;
                if (c == '\n' || i == plain.Length - 1)
                {
                    m_preferredWidth = System.Math.Max(m_preferredWidth, x);
                    lines.Add(new TMP_LineInfo { firstCharacterIndex = lineStart, lastCharacterIndex = i });
                    line++;
                    lineStart = i + 1;
                    x = 0f;
                }
            }

            m_textInfo.characterCount = plain.Length;
            m_textInfo.characterInfo = chars;
            m_textInfo.lineCount = lines.Count;
            m_textInfo.lineInfo = lines.ToArray();
            Mesh mesh = m_textInfo.meshInfo.Length > 0 && m_textInfo.meshInfo[0].mesh != null ? m_textInfo.meshInfo[0].mesh : new Mesh();
            Vector3[] verts = vertices.ToArray();
            mesh.vertices = verts;
            m_textInfo.meshInfo = new TMP_MeshInfo[] { new TMP_MeshInfo { mesh = mesh, vertices = verts } };
            m_bounds = new Bounds((min + max) * 0.5f, max - min);

            TMPro_EventManager.TEXT_CHANGED_EVENT.Call(this);
        }

        /// <summary>Makes the mesh the geometry shown for the given material index.</summary>
        public void UpdateGeometry(Mesh _mesh, int _index)
        {
            m_textInfo.meshInfo[_index].mesh = _mesh;
        }
    }
}
