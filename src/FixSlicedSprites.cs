/*
 * Rescales a sliced UISprite once, so that its pixel dimensions match the loaded texture
 * resolution while inverse transform scaling keeps its on-screen size. Sprites marked good with
 * HDPI are enlarged by the multiplier when the textures are not XHDPI; unmarked sprites are shrunk
 * when the textures are XHDPI. Setting withDelay moves this work from Awake to Start.
 */
using UnityEngine;

public class FixSlicedSprites : MonoBehaviour
{
    public bool withDelay = false;
    bool alredyFixed = false;
    public bool isGoodWithHDPI = true;

    void Awake()
    {
        // If any FixSlicedSprites on the same object has already run, this one counts as fixed
        // too, so stacked copies never apply the multiplier twice.
        FixSlicedSprites[] fixedSprites = gameObject.GetComponents<FixSlicedSprites>();
        for (int i = 0; i < fixedSprites.Length; i++)
        {
            if (fixedSprites[i].alredyFixed)
                alredyFixed = true;
        }

        if (!alredyFixed && !withDelay)
        {
            alredyFixed = true;

            UISprite sprite = GetComponent<UISprite>();
            if (sprite != null)
            {
                float multiplier = ResolutionHelper.GetSizeMultiplierFromXHDPI();

                if (isGoodWithHDPI && ResolutionHelper.CurrentTextureResolution != ResolutionHelper.TextureResolution.XHDPI)
                {
                    sprite.SetDimensions((int)(sprite.width * multiplier), (int)(sprite.height * multiplier));
                    // Children inherit the reduced parent scale, so their scale and position are
                    // multiplied back to keep them where they were.
                    transform.localScale /= multiplier;

                    // must also fix children's scale and position cause current position is corrupted
                    for (int i = 0; i < transform.childCount; i++)
                    {
                        Transform child = transform.GetChild(i);
                        child.localScale *= multiplier;
                        child.localPosition *= multiplier;
                    }
                }
                else if (!isGoodWithHDPI && ResolutionHelper.CurrentTextureResolution == ResolutionHelper.TextureResolution.XHDPI)
                {
                    sprite.SetDimensions((int)(sprite.width / multiplier), (int)(sprite.height / multiplier));
                    transform.localScale *= multiplier;
                }
            }
            else
            {
                UnityEngine.Debug.Log("WARNING: Using FixSlicedSprites on a non-sprite object! Object name: " + gameObject.name +
                    " with parent: " + (transform.parent != null ? transform.parent.gameObject.name : "None"));
            }
        }
    }

    void Start()
    {
        if (withDelay)
        {
            // Clearing withDelay first lets the second Awake pass its guard and apply the fix.
            withDelay = false;
            Awake();
        }
    }
}
