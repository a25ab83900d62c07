/// <summary>
/// Carries the subject, message, link and image path for one share; ToString lists all four for
/// logging.
/// </summary>
public struct SharingInfo
{
    public string Subject;
    public string Message;
    public string URL;
    public string ImagePath;

    public override string ToString()
    {
        return string.Format("[SharingInfo Subject={0}, Message={1}, URL={2}, ImagePath={3}]",
            Subject, Message, URL, ImagePath);
    }
}
