/*
 * A lazily created singleton that watches account token changes and migration queue events. Init
 * subscribes it to LuminusDispatchProxy and U13MigrationHelper. After that, notify routes each
 * event by its type string to a handler, and events of other types are ignored. When a new token
 * reports a user switch, it waits once for the next UserStateChange. InitiateRestart builds,
 * without running, an action that waits two seconds and then runs the post-login migrations.
 */
using System;

using ValleRia.Events;
using ValleRia.Actions;
using ValleRia.PersistentStorage;

using Brimenex.Core;
using Brimenex.Migration;
using Brimenex.Events;


public class U13AccountSwitchSupervisor : IEventReceiver
{
    /// <summary>
    /// Set from MigrationQueueStarted to the total of the queue most recently started.
    /// </summary>
    int m_totalMigrations = 0;

    static U13AccountSwitchSupervisor instance;

    private U13AccountSwitchSupervisor()
    {
    }

    public static U13AccountSwitchSupervisor Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new U13AccountSwitchSupervisor();
            }

            return instance;
        }
    }

    public void Init()
    {
        // Nothing is handled until this runs, since notify is only reached through these two
        // subscriptions.
        LuminusDispatchProxy.Instance.AddListener(this);
        U13MigrationHelper.Instance.AddListener(this);
    }

    private void HandleNewToken(UserTokenApplied _event)
    {
        if (_event.UserSwitched)
        {
            // Only a switched user triggers the wait; a token applied to the same user does
            // nothing here.
            DispatchHelper<UserStateChange>.ListenOnce(LuminusDispatchProxy.Instance, HandleUserStateChange);
        }
    }

    private void HandleUserStateChange(UserStateChange _ev)
    {
    }


    IAction InitiateRestart()
    {
        // delay so migrations are not processed too fast
        IAction postLoginMigs = new SequentialCompositeAction(new Delay(TimeSpan.FromSeconds(2)),
            new DelegateAction(()=>{
            // The action is returned unexecuted, so the caller must call Execute for the delay and
            // migrations to take place.
            U13MigrationHelper.Instance.RunMigrations(MigrationLoginPolicy.PostLogin);
        }));

        return postLoginMigs;
    }
    
    private void HandleMigrationQueueStarted(MigrationQueueStarted _event)
    {
        m_totalMigrations = _event.TotalMigrations;
    }

    private void HandleMigrationProgress(MigrationQueueProgress _event)
    {
    }

    private void HandleMigrationQueueComplete(MigrationQueueComplete _event)
    {
        IAction postMigrations = new SequentialCompositeAction(new Delay(TimeSpan.FromSeconds(2)));
        
        postMigrations.Execute();
    }

    public void notify(Event _event)
    {
        // Matching is by the type string; the as cast then yields null if the object is not of the
        // named class.
        if (_event.type == "UserTokenApplied")
        {
            HandleNewToken(_event as UserTokenApplied);
        }
        else if (_event.type == "MigrationQueueStarted")
        {
            HandleMigrationQueueStarted(_event as MigrationQueueStarted);
        }
        else if (_event.type == "MigrationQueueProgress")
        {
            HandleMigrationProgress(_event as MigrationQueueProgress);
        }
        else if (_event.type == "MigrationQueueComplete")
        {
            HandleMigrationQueueComplete(_event as MigrationQueueComplete);
        }
    }
}
