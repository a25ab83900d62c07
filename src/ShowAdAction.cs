/*
 * Runs an ad at one placement as an action and finishes when the ad ends or cannot be shown.
 * ExecuteNow subscribes to the ad publisher, and then asks for the display. Later ad events come
 * in through notify and finish the action. The listener is removed when the action finishes and
 * again in the finalizer.
 */
#region STANDARD USINGS
using System;
#endregion

#region PROJECT USINGS
using ValleRia.Actions;
using ValleRia.Ads;
using ValleRia.Ads.Events;
using ValleRia.Events;
#endregion

/// <summary>
/// Action that shows an ad at the given placement and finishes when the ad is done or cannot be shown
/// </summary>
public class ShowAdAction : AbstractAction, IEventReceiver
{
	#region FIELDS
	private string m_adPlacement;
	#endregion

	public ShowAdAction (string _adPlacement)
	{
		m_adPlacement = _adPlacement;
	}

	~ShowAdAction ()
	{
		ValleRia.Application.ServicesByType.GetService<IAdPublisher> ().RemoveListener (this);
	}

	protected override void ExecuteNow ()
	{
		IAdPublisher publisher = ValleRia.Application.ServicesByType.GetService<IAdPublisher> ();
		// Subscribes before asking for the display, so no result event is missed.
		publisher.AddListener (this);

		AdDisplayDetails details = publisher.DisplayAdAtPlacement (m_adPlacement, null);
		// When the publisher will not show the ad, the action ends at once instead of waiting for
		// events.
		if ( !details.WillDisplay ) {
			Finish ();
		}
	}

	protected override void WillFinishCustom ()
	{
		ValleRia.Application.ServicesByType.GetService<IAdPublisher> ().RemoveListener (this);
	}

	#region EVENT MANAGEMENT
	public void notify (ValleRia.Events.Event _event)
	{
		if ( _event.type == "AdShowResult" ) {
			AdShowResult result = (AdShowResult)_event;
			// A result without Success leaves the action running; only a successful result, a
			// skip, or a stopped attempt finishes it.
			if ( result.Success ) {
				Finish ();
			}
		} else if ( _event.type == "AdSkip" ) {
			Finish ();
		} else if ( _event.type == "AdShowAttemptStopped" ) {
			Finish ();
		}
	}
	#endregion

	public override string ToString ()
	{
		return string.Format ("[ShowAdAction AdPlacement={0}]", m_adPlacement);
	}
}
