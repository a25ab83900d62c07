/*
 * A singleton event dispatcher that submits a finished game's results as a transaction and hands
 * the outcome to a caller's callback. SendResults first registers a one-shot TransactionComplete
 * listener on Luminus.Instance. It then asks U13BrimenexHelper to run the game results rule, and
 * passes the success flag and diff state to the callback.
 */
using UnityEngine;

using System;

using ValleRia.Events;
using ValleRia.Application;

using ValleRia.Localization;

using Brimenex.Core;
using Brimenex.GameMetrics;
using Brimenex.Transactions;
using Brimenex.Resources;
using Brimenex.Commands;
using Brimenex.Offers;
using Brimenex.Servercomm;
using Brimenex.State;
using Brimenex.Events;


public class BackendHelper : EventDispatcher
{
    /// <summary>
    /// Created by the static initializer, and the constructor is private, so Instance is the only
    /// way to reach it.
    /// </summary>
    static BackendHelper s_instance = new BackendHelper();

    private BackendHelper()
    {
    }

    public static BackendHelper Instance
    {
        get
        {
            return s_instance;
        }
    }
    
    //////////////////////////////////////////////////////////

    public void SendResults(GameResults _results, Action<bool, BasicState> _onComplete)
    {
        // Wait for transaction to complete
        EventReceiver<TransactionComplete>.ListenOnce(Luminus.Instance, (TransactionComplete ev) => { _onComplete(ev.Success, ev.Results.DiffState); });
        // This is issued after ListenOnce, so a TransactionComplete raised while this call runs is
        // not missed.
        U13BrimenexHelper.Instance.ExecuteGameResultsRule(_results);
    }


    //////////////////////////////////////////////////////////

}
