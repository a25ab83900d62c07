/*
 * A lazily created singleton that runs a queue of migrations one at a time and reports on the
 * queue through events. RunMigrations picks a list provider by login policy, takes its active
 * migrations, resets the counters, dispatches MigrationQueueStarted and starts the first
 * migration. When a migration raises MigrationEnded, a one-shot handler counts a success, folds
 * its ShouldSynchronize into the sync flag, dispatches progress and starts the next. An empty
 * queue dispatches MigrationQueueComplete. Other events from the active migration are
 * re-dispatched to this helper's listeners through notify.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Linq;

using ValleRia.Localization;
using ValleRia.Core;
using ValleRia.Events;
using ValleRia.PersistentStorage;
using ValleRia.Application;
using ValleRia.PushNotifications;
using ValleRia.Serialization;
using ValleRia.DeviceInfo;
using ValleRia.Collections;

using Brimenex.Core;
using Brimenex.State;
using Brimenex.Resources;
using Brimenex.GameMetrics;
using Brimenex.Migration;


using Brimenex.Servercomm;
using Brimenex.Servercomm.Json;


using Brimenex.Commands;


public class U13MigrationHelper : EventDispatcher, IEventReceiver 
{
    static U13MigrationHelper instance = null;
    
    private IMigrationListProvider m_migrationProvider;
    private IMigration m_activeMigration;
    /// <summary>
    /// Replaced whole by each RunMigrations call and drained by RunNext.
    /// </summary>
    private Queue<IMigration> m_migrationQueue;

    private MigrationLoginPolicy m_currentLoginPolicy;
    /// <summary>
    /// The queue size at the start of the run, reported unchanged in the progress and complete
    /// events.
    /// </summary>
    private int m_currentQueueCount;
    private int m_currentQueueSuccessful;
    /// <summary>
    /// Starts true on each run and becomes false once any finished migration has ShouldSynchronize
    /// false.
    /// </summary>
    private bool m_canSync;
    
    // @singleton
    private U13MigrationHelper()
    {
        m_migrationProvider = null;
        m_activeMigration = null;
        m_migrationQueue = new Queue<IMigration>();
    }

    public static U13MigrationHelper Instance
    {
        get 
        {
            if (instance == null)
            {
                instance = new U13MigrationHelper();
            }

            return instance;
        }
    }

    public void RunMigrations(MigrationLoginPolicy _policy)
    {
        IMigrationListProvider listProvider = GetListProvider(_policy);
        IList<IMigration> migrations = listProvider.GetActiveMigrationsByPolicy(_policy);

        // Each call replaces the queue and resets the counters, so the reported counts describe
        // only this run.
        m_migrationQueue = new Queue<IMigration>(migrations);
        m_currentLoginPolicy = _policy;
        m_currentQueueCount = m_migrationQueue.Count;
        m_currentQueueSuccessful = 0;
        m_canSync = true;
        
        DispatchEvent(new MigrationQueueStarted(m_currentLoginPolicy, m_currentQueueCount));
        
        SW.Logger.Notice("--- Migrations to execute for policy <color=#22aaff>'" + _policy + "'</color>: <color=#ffffff>" + migrations.ToList().ConvertAll(item => item.Name).Dump() + "</color>. Starting execution now.");
		
        // With an empty list, RunNext goes straight to MigrationQueueComplete with 0 total, 0
        // successful and sync true.
        RunNext();
    }

    private void RunNext()
    {   
        if (m_activeMigration != null)
        {
            // remove listener if moving on
            m_activeMigration.RemoveListener(this);
        }

        if (m_migrationQueue.Count > 0)
        {   
            m_activeMigration = m_migrationQueue.Peek();
            m_migrationQueue.Dequeue();

            // Listening lets notify forward this migration's other events.
            m_activeMigration.AddListener(this);

            SW.Logger.Notice("Initiating '" + m_activeMigration.Name + "'. It may or may not apply to the current conditions. ");

            // Held in a local so the handler refers to this migration even after m_activeMigration
            // has moved on.
            IMigration currentMigration = m_activeMigration;
            DispatchHelper<MigrationEnded>.ListenOnce(currentMigration, delegate(MigrationEnded ev){
                if (ev.Success)
                {
                    // Example: for three migrations where only the second fails, progress reports
                    // 1, 1 and then 2 successful out of 3.
                    ++ m_currentQueueSuccessful;
                }

                m_canSync = m_canSync && currentMigration.ShouldSynchronize;

                DispatchProgress();
                
                // The next migration starts from inside this handler, so migrations that end
                // during their own Run make the queue advance recursively.
                RunNext();
            });

            // Run comes after ListenOnce, so a MigrationEnded raised at once is still counted.
            m_activeMigration.Run();
        }
        else
        {
            // queue complete

            DispatchComplete();
        }
    }

    private void DispatchComplete()
    {
        SW.Logger.Notice("All migrations are now complete. The application flow should move on.");

        DispatchEvent(new MigrationQueueComplete(m_currentLoginPolicy, m_currentQueueCount, m_currentQueueSuccessful, m_canSync));
    }

    private void DispatchProgress()
    {
        DispatchEvent(new MigrationQueueProgress(m_currentLoginPolicy, m_currentQueueCount, m_currentQueueSuccessful));
    }

    private IPersistentStorage LegacyDeviceIDStorage
    {
        get
        {
            return ServicesByID.GetService<IPersistentStorage>("filebased_storage_per_device");
        }
    }

    private IPersistentStorage RealStorage
    {
        get
        {
            return SW.Storage;
        }
    }



    private IMigrationListProvider GetListProvider(MigrationLoginPolicy _policy)
    {
        // Only ManualLogin gets its own list; every other policy uses the post-login provider.
        if (_policy == MigrationLoginPolicy.ManualLogin)
        {
            return CreateManualLoginMigrations();
        }

        return CreatePostLoginMigrations();
    }

    private IMigrationListProvider CreateManualLoginMigrations()
    {
        CompositeMigrationListProvider provider = new CompositeMigrationListProvider();
        return provider;
    }

    private IMigrationListProvider CreatePostLoginMigrations()
    {
        CompositeMigrationListProvider provider = new CompositeMigrationListProvider();
        return provider;
    }

    //////////////////////////////////////////////////////////
    // Class Accessors
    //////////////////////////////////////////////////////////

    public double MigrationProgress
    {
        get
        {
            // This is 0 before any migration starts. After the queue finishes, it still gives the
            // last migration's progress, because m_activeMigration is not cleared.
            return m_activeMigration != null ? m_activeMigration.Progress : 0;
        }
    }

    public IMigration ActiveMigration
    {
        get
        {
            return m_activeMigration;
        }
    }
    
    //////////////////////////////////////////////////////////
    // IEventReceiver
    //////////////////////////////////////////////////////////

    public void notify(Event _event)
    {
        // MigrationEnded is not passed on because RunNext already handles it through ListenOnce.
        // Every other event is re-dispatched unchanged to listeners such as
        // U13AccountSwitchSupervisor.
        if (_event.type != "MigrationEnded")
            DispatchEvent(_event);
    }
}
