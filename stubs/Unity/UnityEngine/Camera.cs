// Stand-in for Unity's Camera: keeps its settings and maps world points to the screen (by its
// position and rotation, as Unity's view matrix does); Render draws nothing.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Camera() {
            orthographicSize = 5f;
            fieldOfView = 60f;
        }

        public bool orthographic { get; set; }
        public float orthographicSize { get; set; }
        public float fieldOfView { get; set; }
        public RenderTexture targetTexture { get; set; }
        public DepthTextureMode depthTextureMode { get; set; }

        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
        public float aspect { get { return pixelWidth / (float)pixelHeight; } }

        public void Render() {
        }

        /// <summary>Pixels from the bottom left; z is the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 _position) {
            Vector3 _view = Quaternion.Inverse(transform.rotation) * (_position - transform.position);
            // Half the view height at that distance.
            float _half = orthographic ? orthographicSize : _view.z * (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3((_view.x / (_half * aspect) + 1f) * 0.5f * pixelWidth, (_view.y / _half + 1f) * 0.5f * pixelHeight, _view.z);
        }
    }
}
