/*
 * Event carrying a tutorial section ID, dispatched when its display begins, before its panel
 * exists.
 */
using ValleRia.Events;

public class TutorialSectionStartedEvent : Event
{
    public const string EVENT_ID = "TutorialSectionStarted";

    public readonly string SectionID;

    public TutorialSectionStartedEvent(string _sectionID) : base(EVENT_ID)
    {
        this.SectionID = _sectionID;
    }
}
