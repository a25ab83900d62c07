using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ValleRia.Actions;
using UnityEngine;

namespace ValleRia.Unity.Actions
{
    /// <summary>
    /// Executes a collection of <see cref="IAction"/>s sequentially in an asynchronous way.
    /// </summary>
    public class AsyncSequentialAction : AbstractAction
    {
        private static int s_cnt = 0;
        private AsyncSequentialComponent m_component;

        private IList<IAction> m_actions;
        private int m_currentIndex;

        /// <summary>
        /// Initializes a new instance of the <see cref="AsyncSequentialAction"/> class.
        /// </summary>
        /// <param name="_actions">Actions.</param>
        public AsyncSequentialAction(IList<IAction> _actions)
        {
            m_actions = _actions;
            m_currentIndex = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AsyncSequentialAction"/> class.
        /// </summary>
        /// <param name="_actions">Actions.</param>
        public AsyncSequentialAction(params IAction[] _actions)
            : this(_actions.ToList()) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="AsyncSequentialAction"/> class.
        /// </summary>
        /// <param name="_actions">Actions.</param>
        public AsyncSequentialAction(params Action[] _actions)
            : this(_actions.ToList().ConvertAll(item => new DelegateAction(item)).ToArray()) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="AsyncSequentialAction"/> class.
        /// </summary>
        public AsyncSequentialAction() : this(new List<IAction>()) { }

        /// <summary>
        /// Adds the action to execute.
        /// </summary>
        /// <param name="_action">Action.</param>
        public void Add(IAction _action)
        {
            m_actions.Add(_action);
        }

        public override void Reset()
        {
            base.Reset();
            m_currentIndex = 0;
        }

        private void CreateComponent()
        {
            var gameObject = new GameObject("AsyncSequentialAction_" + s_cnt++);
            m_component = gameObject.AddComponent<AsyncSequentialComponent>();
            m_component.Setup(OnActionComplete);

            GameObject.DontDestroyOnLoad(gameObject);
        }

        private void ExecuteNext()
        {
            if (Actions.Count == 0)
            {
                GameObject.Destroy(m_component.gameObject);
                Finish();
                return;
            }

            var action = Actions[m_currentIndex];
            m_component.Execute(action);
        }

        private void OnActionComplete()
        {
            // If there's more actions to complete:
            if (m_currentIndex < Actions.Count - 1)
            {
                m_currentIndex += 1;
                ExecuteNext();
                return;
            }
            // Finish everything
            GameObject.Destroy(m_component.gameObject);
            Finish();
        }

        protected override void ExecuteNow()
        {
            CreateComponent();
            ExecuteNext();
        }

        public override ActionState State
        {
            get
            {
                // Count is zero?
                if (Actions.Count == 0) return base.State;

                // At first action?
                if (m_currentIndex == 0) return base.State;

                // In the middle of actions?
                if (m_currentIndex < Actions.Count - 1) return ActionState.Executing;

                // At last action: executing or finished
                return base.State;
            }
        }

        private IList<IAction> Actions { get { return m_actions; } }

        public override string ToString()
        {
            return string.Format("[AsyncSequentialAction: State={0} Actions={1}]", State, Actions.Count);
        }
    }
}
