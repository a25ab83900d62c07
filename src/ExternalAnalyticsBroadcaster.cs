/*
 * Forwards tutorial section start and completion events to U13Analytics, but only for sections
 * outside the gameplay list. The constructor subscribes to TutorialMgr, and notify routes each
 * event to a handler by its type string.
 */
using ValleRia.Application;
using ValleRia.Events;

public class ExternalAnalyticsBroadcaster : IEventReceiver
{
	public ExternalAnalyticsBroadcaster()
	{
		m_tutorialMgr = ServicesByType.GetService<TutorialMgr>();
		m_tutorialMgr.AddListener(this);
	}

	private void HandleTutorialSectionStarted(TutorialSectionStartedEvent _event)
	{
		if(IsGameplayTutorialSection(_event.SectionID))
			return;

		U13Analytics.Instance.TutorialSectionStarted(_event.SectionID, Stats);
	}

	private void HandleTutorialSectionCompleted(TutorialSectionCompletedEvent _event)
	{
		if(IsGameplayTutorialSection(_event.SectionID))
			return;

		U13Analytics.Instance.TutorialSectionFinished(_event.SectionID, Stats);
	}

	private IReadOnlyGameStats Stats
	{
		get
		{
			// Looked up on every access, so each report uses whatever stats service is registered
			// at that moment.
			return ServicesByType.GetService<IReadOnlyGameStats>();
		}
	}

	private bool IsGameplayTutorialSection(string _sectionID)
	{
		return TutorialConsts.GameplayTutorialSections.Contains(_sectionID);
	}

	public void notify(Event _event)
	{
		if(_event.type == "TutorialSectionStarted")
		{
			HandleTutorialSectionStarted(_event as TutorialSectionStartedEvent);
		}
		else if(_event.type == "TutorialSectionCompleted")
		{
			HandleTutorialSectionCompleted(_event as TutorialSectionCompletedEvent);
		}
	}

	private readonly TutorialMgr 			m_tutorialMgr;
}
