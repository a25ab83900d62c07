/*
 * Chooses the texture resolution tier for the device and exposes fixed and current UI layout
 * sizes. The static constructor picks XXHDPI or XHDPI from screen pixels unless a forced tier is
 * set, and each force or unforce call recomputes it. The tier then indexes the size-multiplier and
 * folder-name tables. Layout properties mix fixed reference sizes with the manual size of the last
 * UIRoot, and the orientation helpers compare screen width with height.
 */
using UnityEngine;

using ValleRia.Logging;

public class ResolutionHelper {

    /// <summary>
    /// Both tables are indexed by the TextureResolution value, and index 0 matches no defined
    /// value. XHDPI maps to 1x and the folder XHDPI; XXHDPI maps to 2x and the folder XXHDPI.
    /// </summary>
    private static float[] s_textureSizeMultiplier = { 1f, 1f, 2f };
    private static string[] s_textureFolderName = { "None", "XHDPI", "XXHDPI" };

    /// <summary>
    /// Filled by the static constructor, and the getter's cast relies on that having happened; a
    /// forced value takes priority over screen size.
    /// </summary>
    private static TextureResolution? s_currentTextureResolution = null;
    private static TextureResolution? s_forcedTextureResolution = null;

    static ResolutionHelper() {
        CalculateCurrentTextureResolution();
    }

    public static TextureResolution DefaultResolution {
        get {
            return TextureResolution.XHDPI;
        }
    }

    /// <summary>
    /// Unforced, a 1080x1920 screen passes both tests (1920 &gt;= 1532, 1080 &gt;= 1024) and gets
    /// XXHDPI, while 768x1024 gets XHDPI. Landscape 1920x1080 fails the height test and also gets
    /// XHDPI.
    /// </summary>
    private static void CalculateCurrentTextureResolution() {
        if (s_forcedTextureResolution != null) { // if we have a forced mode, use that
            CurrentTextureResolution = (TextureResolution)s_forcedTextureResolution;
        } else if (Screen.height >= 1532 && Screen.width >= 1024) {
            CurrentTextureResolution = TextureResolution.XXHDPI;
        } else {
            CurrentTextureResolution = TextureResolution.XHDPI;
        }
    }

    public static TextureResolution CurrentTextureResolution { //calculated resolution mode
        get {
            return (TextureResolution)s_currentTextureResolution;
        }
        private set {
            s_currentTextureResolution = value;
        }
    }

    public static bool HasForcedTextureResolution() {
        return s_forcedTextureResolution != null;
    }

    /// <summary>
    /// Fixed reference sizes that do not depend on the device; the half values are these divided by
    /// two.
    /// </summary>
    public static float ScreenWidth { get { return 768f; } }
    public static float ScreenHeight { get { return 1024f; } }
    public static float HalfScreenWidth { get { return 384f; } }
    public static float HalfScreenHeight { get { return 512f; } }

    public static float PlayableWidth { get { return ViewConsts.USABLE_SCREEN_WIDTH; } }
    public static float PlayableHeight { get { return ViewConsts.USABLE_SCREEN_HEIGHT; } }
    /// <summary>
    /// These are literal numbers, not derived from ViewConsts.
    /// </summary>
    public static float HalfPlayableWidth { get { return 320f; } }
    public static float HalfPlayableHeight { get { return 480f; } }

    /// <summary>
    /// Reads the manual size of the last registered UIRoot and throws if none exists.
    /// </summary>
    public static float CurrentScreenWidth { get { return UIRoot.list[UIRoot.list.Count - 1].manualWidth; } }
    public static float CurrentScreenHeight { get { return UIRoot.list[UIRoot.list.Count - 1].manualHeight; } }

    public static float CurrentHalfScreenHeight { get { return CurrentScreenHeight * 0.5f; } }
    public static float CurrentHalfScreenWidth { get { return CurrentScreenWidth * 0.5f; } }

    public static float PlayableDockingWidth {
        get { return GetPlayableDockingPosX(); }
    }

    /// <summary>
    /// Difference between the current root size and the playable area in each dimension; negative
    /// if the root is smaller.
    /// </summary>
    public static ViewRect ExtraScreenSpace {
        get {
            return new ViewRect(CurrentScreenWidth - PlayableWidth, CurrentScreenHeight - PlayableHeight);
        }
    }

    private static float GetPlayableDockingPosX() {
        float _dockingPosX;
        if (IsLandscape()) {
            _dockingPosX = HalfPlayableWidth;
        } else { // for extreme portrait just dock it in the center
            _dockingPosX = CurrentHalfScreenWidth;
        }
        return _dockingPosX;
    }

    /// <summary>
    /// Recomputes immediately, so later reads of CurrentTextureResolution see the change.
    /// </summary>
    public static void SetForcedResolution(TextureResolution _mode) {
        s_forcedTextureResolution = _mode;
        CalculateCurrentTextureResolution();
    }

    public static void UnsetForcedResolution() {
        s_forcedTextureResolution = null;
        CalculateCurrentTextureResolution();
    }

    public static bool IsHDVersion() {
        return CurrentTextureResolution == TextureResolution.XXHDPI;
    }

    /// <summary>
    /// Falls back to 90 dpi when Screen.dpi is 0. For example, 1080x1920 has a diagonal of about
    /// 2203 pixels, which gives about 24.5 inches under the fallback.
    /// </summary>
    public static float GetScreenInches() {
        if (Screen.dpi == 0) {
            return Mathf.Sqrt(Mathf.Pow(Screen.width, 2) + Mathf.Pow(Screen.height, 2)) / s_customDpi;
        }
        float diagonalPixels = Mathf.Sqrt(Mathf.Pow(Screen.width, 2) +
            Mathf.Pow(Screen.height, 2));
        return diagonalPixels / Screen.dpi;
    }

    private static int s_customDpi = 90;

    public static float GetSizeMultiplierFromXHDPI() {
        return s_textureSizeMultiplier[(int)CurrentTextureResolution];
    }

    public static float GetSizeMultiplierFromXHDPI(TextureResolution mode) {                /// returns a float to be multiplied with xHDPI assets
        return s_textureSizeMultiplier[(int)mode];
    }

    public static string GetTextureResolutionFolder() {                                    /// returns folder name for unity assets
        return s_textureFolderName[(int)CurrentTextureResolution];
    }
    public static string GetTextureResolutionFolder(TextureResolution _mode) {             /// returns folder name for unity assets
        return s_textureFolderName[(int)_mode];
    }

    /// <summary>
    /// Width over height above 1 counts as landscape: 1920x1080 gives 1.78, while a square screen
    /// gives exactly 1 and does not.
    /// </summary>
    public static bool IsLandscape() {
        return Mathf.Abs(((float)Screen.width / (float)Screen.height)) > 1f;
    }

    /// <summary>
    /// True within 0.005 of a 3:4 ratio, so 768x1024 and 1536x2048 both give 0.75, while 1024x768
    /// gives 1.33 and fails.
    /// </summary>
    public static bool IsIPadArea() {
        return Mathf.Abs((float)Screen.width / (float)Screen.height - 0.75f) < 0.005f;
    }

    /// <summary>
    /// These values double as indices into the two lookup tables above.
    /// </summary>
    public enum TextureResolution {
        XHDPI = 1,
        XXHDPI = 2
    }
}
