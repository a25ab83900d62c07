/*
 * Event carrying the ID of a tutorial section whose completion flag has just been set.
 */
using ValleRia.Events;

public class TutorialSectionCompletedEvent : Event
{
    public const string EVENT_ID = "TutorialSectionCompleted";

    public readonly string SectionID;

    public TutorialSectionCompletedEvent(string _sectionID) : base(EVENT_ID)
    {
        this.SectionID = _sectionID;
    }
}
