// Stand-in for the Pollfish SDK's Position: where its survey indicator sits.
public enum Position
{
    MIDDLE_LEFT = 4
}
