using ValleRia.Localization;
using System;


/// <summary>
/// This class takes the data in score results and shares it together with an image
/// via the native sharing mechanism.
/// </summary>
public class NativeSharer
{
    private string m_imagePath;
    private GameResults m_results;
    
    public NativeSharer(string _imagePath, GameResults _results)
    {
        m_imagePath = _imagePath;
        m_results = _results;
    }

    public void Share()
    {
        string title = string.Format(Localizer.GetTextInDefaultLang("sharing_subject"), m_results.Score);
        string message = Localizer.GetTextInDefaultLang("sharing_message");
        string url = ValleRia.Vars.Vars.String("sharing_url", null);
        var info = new SharingInfo()
        {
            Subject = title,
            Message = message,
            URL = url,
            ImagePath = m_imagePath
        };

        AbtractNativeSharer sharer = ValleRia.Core.SW.PlatformIsAndroid
            ? (AbtractNativeSharer)new AndroidNativeSharer(info)
            : new EditorSharer(info);
        sharer.Share();
    }
}
