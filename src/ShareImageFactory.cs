/*
 * Builds a share image of a board and its score. It spawns a screenshot view under the current
 * scene parent and moves it to depth 3500. After a delay it renders the camera to a 1200x630 PNG
 * in persistent storage. One tick later it destroys the view and dispatches ShareImageCaptured.
 * The screenshot field holds only the most recent view, which both steps use.
 */
using ValleRia.Events;
using ValleRia.Tick;
using UnityEngine;

public class ShareImageFactory : EventDispatcher
{
    private ShareScreenshot s_screenshot;
    private GridRect s_dimensions = new GridRect(1200, 630);

    public void GenerateShareImage(Camera _camera, BoardView _boardView, int _score)
    {
        // create
        s_screenshot = ViewFactory.CreateShareScreenshot(_boardView, _score, SceneViewUtils.CurrentSceneParent.transform);
        // Only z changes, so the view keeps the x and y position given by the prefab.
        s_screenshot.transform.localPosition = new Vector3(
            s_screenshot.transform.localPosition.x,
            s_screenshot.transform.localPosition.y,
            3500);

        // wait a bit before capturing
        TickHelper.SetTimeout(5, (_) =>
        {
            // capture
            CaptureScreenshot(_camera);
        });
    }

    private void CaptureScreenshot(Camera _camera)
    {
        // capture
        CaptureUtils.Capture(_camera, s_dimensions.width, s_dimensions.height, GetCameraSize(), GetPath());

        // Destroying the view and raising the event wait one more tick after the capture call, so
        // listeners only hear about the image once the capture has been started.
        TickHelper.SetTimeout(1, (_) =>
        {
            UnityEngine.Object.Destroy(s_screenshot.gameObject);
            DispatchEvent(new ShareImageCaptured());
        });
    }

    /// <summary>
    /// The camera size is chosen from three aspect-ratio bands and then scaled by the ratio. For
    /// example, a ratio of 0.5 is below 0.7 and gives 0.98 × 0.5 = 0.49. A ratio of 0.72 lies
    /// between the bounds and gives 0.92 × 0.72 ≈ 0.662.
    /// </summary>
    private float GetCameraSize()
    {
        float aspectRatio = ResolutionHelper.CurrentScreenWidth/ResolutionHelper.CurrentScreenHeight;
        float size;
        if (aspectRatio < 0.7f)
            size = 0.98f;
        else if (aspectRatio > 0.74f)
            size = 0.803f;
        else
            size = 0.92f;
        return size * aspectRatio;
    }

    public string GetPath()
    {
        // The file name is fixed, so each capture replaces the previous image.
        return ValleRia.IO.PathUtils.Combine(Application.persistentDataPath, "share_img.png");
    }
}

public class ShareImageCaptured : ValleRia.Events.Event
{
    public const string EVENT_ID = "ShareImageCaptured";

    public ShareImageCaptured() : base("ShareImageCaptured") {}
}
