/*
 * Decides for each ad placement whether ads may show.
 */
using ValleRia.Ads;

public interface IGlobalAdFilter
{
    bool AllowAds(AdPlacement _placement);
}
