/*
 * Jitters a TextMeshPro text on the same GameObject: a coroutine started once rebuilds every
 * visible character's four vertices about ten times a second, scaling each character by a random
 * factor about its own center and rotating each line by a small random angle about that line's
 * center. The results go into a private vertex buffer that is pushed to the meshes, while the
 * text's own vertex arrays are only read, so the shake never accumulates. A global text-changed
 * event sets a flag, and the coroutine then resizes that buffer to the new mesh sizes before its
 * next pass.
 */
using UnityEngine;
using System.Collections;


namespace TMPro.Examples
{

    /// <summary>
    /// Needs a TMP_Text component on the same GameObject, because Awake looks it up there and the
    /// coroutine uses it without a null check.
    /// </summary>
    public class VertexShakeB : MonoBehaviour
    {

        // Public Variables
        public float AngleMultiplier = 1.0f;
        public float SpeedMultiplier = 1.0f;

        public float CurveScale = 1.0f;


        // Private Variables
        private TMP_Text m_TextComponent;
        /// <summary>
        /// Set by the text-changed callback and cleared by the coroutine after it resizes its
        /// buffer; apart from the text component, this flag is the only state the two share.
        /// </summary>
        private bool hasTextChanged;


        void Awake()
        {
            // Awake runs before Start, so the component is in place when the coroutine first reads
            // it; if there is none, this stays null and ForceMeshUpdate throws.
            m_TextComponent = GetComponent<TMP_Text>();
        }


        void OnEnable()
        {
            // Subscribe to event fired when text object has been regenerated.
            TMPro_EventManager.TEXT_CHANGED_EVENT.Add(ON_TEXT_CHANGED);
        }


        void OnDisable()
        {
            // Removes the same delegate that OnEnable added, so the global event does not call
            // into a disabled or destroyed component; the Add and Remove must stay paired.
            TMPro_EventManager.TEXT_CHANGED_EVENT.Remove(ON_TEXT_CHANGED);
        }


        // Use this for initialization
        void Start()
        {
            StartCoroutine(AnimateVertexColors());
        }


        /// <summary>
        /// Method to shake the vertices of a TMP Text object.
        /// </summary>
        IEnumerator AnimateVertexColors()
        {
            // Makes the text generate its mesh now, so textInfo holds character, line and vertex
            // data on the very first pass.
            m_TextComponent.ForceMeshUpdate();
            TMP_TextInfo textInfo = m_TextComponent.textInfo;


            // Starts empty; the flag set to true next makes the first pass size the buffer with
            // one array per material mesh.
            Vector3[][] copyOfVertices = new Vector3[0][];

            hasTextChanged = true;

            while (true)
            {
                if (hasTextChanged)
                {
                    // The outer array only grows, so after a shrink it keeps spare slots that the
                    // upload loop never reaches, since that loop is bounded by meshInfo.Length.
                    if (copyOfVertices.Length < textInfo.meshInfo.Length)
                        copyOfVertices = new Vector3[textInfo.meshInfo.Length][];

                    for (int i = 0; i < textInfo.meshInfo.Length; i++)
                    {
                        int length = textInfo.meshInfo[i].vertices.Length;

                        // Each array is replaced rather than reused, so it matches its mesh's
                        // current vertex count; the slots of characters skipped below stay at
                        // zero.
                        copyOfVertices[i] = new Vector3[length];
                    }

                    hasTextChanged = false;
                }

                int characterCount = textInfo.characterCount;

                // If No Characters then just yield and wait for some text to be added
                if (characterCount == 0)
                {
                    // With no characters there are no lines to read, so the loop polls every
                    // quarter second until text arrives.
                    yield return new WaitForSeconds(0.25f);
                    continue;
                }

                // Iterate through each line of the text.
                int lineCount = textInfo.lineCount;

                for (int i = 0; i < lineCount; i++)
                {
                    // Both indices are inclusive, which matches the j <= last bound of the
                    // character loop.
                    int firstCharacterOfLine = textInfo.lineInfo[i].firstCharacterIndex;
                    int lastCharacterOfLine = textInfo.lineInfo[i].lastCharacterIndex;

                    // Midpoint of the first character's bottom-left corner and the last
                    // character's top-right corner; for corners at (0, 0) and (10, 2), the line
                    // turns about (5, 1).
                    Vector3 centerOfLine = (textInfo.characterInfo[firstCharacterOfLine].bottomLeft + textInfo.characterInfo[lastCharacterOfLine].topRight) / 2;

                    // One angle in degrees per line per pass, so every character on a line tilts
                    // together by at most a quarter degree either way.
                    float randomOrientation = Random.Range(-.25f, .25f);

                    Quaternion rotationForVertexColor = Quaternion.Euler(0, 0, randomOrientation);

                    // Iterate through each character of the line.
                    for (int j = firstCharacterOfLine; j <= lastCharacterOfLine; j++)
                    {
                        // Invisible characters such as spaces are skipped, so none of their
                        // vertices are computed.
                        if (!textInfo.characterInfo[j].isVisible)
                            continue;

                        int materialIndex = textInfo.characterInfo[j].materialReferenceIndex;
                        int vertexIndex = textInfo.characterInfo[j].vertexIndex;

                        // This array is never written in this method, so every pass starts from
                        // the unshaken layout.
                        Vector3[] srcVertices = textInfo.meshInfo[materialIndex].vertices;

                        // The average of vertices 0 and 2, the midpoint of one diagonal of the
                        // quad, serves as the pivot for scaling.
                        Vector3 charMidBasline = (srcVertices[vertexIndex + 0] + srcVertices[vertexIndex + 2]) / 2;

                        copyOfVertices[materialIndex][vertexIndex + 0] = srcVertices[vertexIndex + 0] - charMidBasline;
                        copyOfVertices[materialIndex][vertexIndex + 1] = srcVertices[vertexIndex + 1] - charMidBasline;
                        copyOfVertices[materialIndex][vertexIndex + 2] = srcVertices[vertexIndex + 2] - charMidBasline;
                        copyOfVertices[materialIndex][vertexIndex + 3] = srcVertices[vertexIndex + 3] - charMidBasline;

                        // A uniform scale of up to five percent, chosen per character per pass; a
                        // corner 2 units right of the pivot lands between 1.9 and 2.1 units from
                        // it.
                        float randomScale = Random.Range(0.95f, 1.05f);

                        Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one * randomScale);

                        copyOfVertices[materialIndex][vertexIndex + 0] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][vertexIndex + 0]);
                        copyOfVertices[materialIndex][vertexIndex + 1] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][vertexIndex + 1]);
                        copyOfVertices[materialIndex][vertexIndex + 2] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][vertexIndex + 2]);
                        copyOfVertices[materialIndex][vertexIndex + 3] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][vertexIndex + 3]);


                        // Compute Center of Character
                        copyOfVertices[materialIndex][vertexIndex + 0] += charMidBasline;
                        copyOfVertices[materialIndex][vertexIndex + 1] += charMidBasline;
                        copyOfVertices[materialIndex][vertexIndex + 2] += charMidBasline;
                        copyOfVertices[materialIndex][vertexIndex + 3] += charMidBasline;


                        // Compute Character Offset from Line Center and Adjust Character
                        copyOfVertices[materialIndex][vertexIndex + 0] -= centerOfLine;
                        copyOfVertices[materialIndex][vertexIndex + 1] -= centerOfLine;
                        copyOfVertices[materialIndex][vertexIndex + 2] -= centerOfLine;
                        copyOfVertices[materialIndex][vertexIndex + 3] -= centerOfLine;

                        // Applies the line's shared rotation after the quads were shifted relative
                        // to the line center, so characters swing around that point rather than
                        // around their own pivots.
                        matrix = Matrix4x4.TRS(Vector3.zero, rotationForVertexColor, Vector3.one);

                        copyOfVertices[materialIndex][vertexIndex + 0] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][vertexIndex + 0]);
                        copyOfVertices[materialIndex][vertexIndex + 1] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][vertexIndex + 1]);
                        copyOfVertices[materialIndex][vertexIndex + 2] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][vertexIndex + 2]);
                        copyOfVertices[materialIndex][vertexIndex + 3] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][vertexIndex + 3]);

                        // Compute new Character Center
                        copyOfVertices[materialIndex][vertexIndex + 0] += centerOfLine;
                        copyOfVertices[materialIndex][vertexIndex + 1] += centerOfLine;
                        copyOfVertices[materialIndex][vertexIndex + 2] += centerOfLine;
                        copyOfVertices[materialIndex][vertexIndex + 3] += centerOfLine;

                    }
                }

                // Upload the mesh with the revised information
                for (int i = 0; i < textInfo.meshInfo.Length; i++)
                {
                    // Gives the mesh the shaken positions, and UpdateGeometry applies that mesh to
                    // the text component at index i.
                    textInfo.meshInfo[i].mesh.vertices = copyOfVertices[i];
                    m_TextComponent.UpdateGeometry(textInfo.meshInfo[i].mesh, i);
                }

                // A tenth of a second between passes sets the jitter at about ten updates per
                // second, whatever the frame rate.
                yield return new WaitForSeconds(0.1f);
            }
        }

        void ON_TEXT_CHANGED(Object obj)
        {
            // Unity's bool test on the component is false once the component is destroyed; obj is
            // not compared, so a change in any text object raises the flag.
            if (m_TextComponent)
                hasTextChanged = true;
        }
    }

}
