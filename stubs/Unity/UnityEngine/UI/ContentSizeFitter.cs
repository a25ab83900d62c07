// Stand-in for Unity UI's ContentSizeFitter: each frame it sizes its RectTransform to the laid-out
// text of the object, on each axis that is not left unconstrained.
using TMPro;

namespace UnityEngine.UI
{
    public class ContentSizeFitter : MonoBehaviour
    {
        public enum FitMode
        {
            Unconstrained,
            MinSize,
            PreferredSize
        }

        public FitMode horizontalFit = FitMode.Unconstrained;
        public FitMode verticalFit = FitMode.Unconstrained;

        protected void Update()
        {
            RectTransform rt = GetComponent<RectTransform>();
            TMP_Text label = GetComponent<TMP_Text>();
            if (rt == null || label == null)
                return;
            Vector2 size = rt.sizeDelta;
            if (horizontalFit != FitMode.Unconstrained)
                size.x = label.bounds.size.x;
            if (verticalFit != FitMode.Unconstrained)
                size.y = label.bounds.size.y;
            rt.sizeDelta = size;
        }
    }
}
