/*
 * Spawns a set number of yellow "@" labels at the origin at start, to compare two text components.
 */
using UnityEngine;

namespace TMPro.Examples {
    public class Benchmark03 : MonoBehaviour {
        public int SpawnType;
        /// <summary>
        /// Number of labels made in Start; zero or less spawns none.
        /// </summary>
        public int NumberOfNPC = 12;
        public Font TheFont;

        void Awake() {
        }

        private void Start() {
            for (int i = 0; i < NumberOfNPC; i++) {
                // SpawnType 0 uses TextMeshPro. Any other value uses the legacy TextMesh, which
                // needs TheFont assigned because both its font and its material come from it.
                if (SpawnType == 0) {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);
                    TextMeshPro text = go.AddComponent<TextMeshPro>();
                    text.alignment = TextAlignmentOptions.Center;
                    text.fontSize = 96f;
                    text.text = "@";
                    text.color = new Color32(255, 255, 0, 255);
                }
                else {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);
                    TextMesh text = go.AddComponent<TextMesh>();
                    text.GetComponent<Renderer>().sharedMaterial = TheFont.material;
                    text.font = TheFont;
                    text.anchor = TextAnchor.MiddleCenter;
                    text.fontSize = 96;
                    text.color = new Color32(255, 255, 0, 255);
                    text.text = "@";
                }
            }
        }
    }
}
