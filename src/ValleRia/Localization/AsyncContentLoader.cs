using System;
using System.Collections.Generic;
using UnityEngine;

namespace ValleRia.Localization
{
    /// <summary>
    /// Performs an aysnc loading of the source.
    /// </summary>
    public class AsyncContentLoader : StandardContentLoader
    {
        private static int m_cnt = 0;

        private Action m_onComplete;
        private List<AsyncHelper> m_runningHelpers;

        /// <summary>
        /// Initializes a new instance of the <see cref="AsyncContentLoader"/> class.
        /// </summary>
        /// <param name="_factory">Factory.</param>
        /// <param name="_onComplete">On complete.</param>
        public AsyncContentLoader(IParserFactory _factory, Action _onComplete = null) : base(_factory)
        {
            m_onComplete = _onComplete;
            m_runningHelpers = new List<AsyncHelper>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AsyncContentLoader"/> class.
        /// </summary>
        /// <param name="_onComplete">On complete.</param>
        public AsyncContentLoader(Action _onComplete = null)
            : this(new StandardParserFactory(), _onComplete) { }

        /// <summary>
        /// Sets the on complete.
        /// </summary>
        /// <param name="_onComplete">On complete.</param>
        public void SetOnComplete(Action _onComplete)
        {
            m_onComplete = _onComplete;
        }

        public virtual void Load(Action _onComplete, params object[] _sources)
        {
            SetOnComplete(_onComplete);
            Load(_sources);
        }

        /// <summary>
        /// See <ref>IContentLoader</ref>.
        /// </summary>
        public override void LoadWithLanguages(IList<string> _langs, ILangDictionary _dic, params object[] _sources)
        {
            AsyncHelper helper = CreateHelper();
            helper.LoadSources(base.LoadSource, _langs, _dic, _sources, OnComplete);
        }

        /// <summary>
        /// See <ref>IContentLoader</ref>.
        /// </summary>
        public override void LoadSource(IList<string> _langs, ILangDictionary _dic, object _source)
        {
            AsyncHelper helper = CreateHelper();
            helper.LoadSource(base.LoadSource, _langs, _dic, _source, OnComplete);
        }

        private AsyncHelper CreateHelper()
        {
            // Create a new game object and add a helper as aComponent
            GameObject go = new GameObject("Localization.AsyncLoader_" + m_cnt);
            GameObject.DontDestroyOnLoad(go);
            AsyncHelper helper = go.AddComponent<AsyncHelper>();

            // Track helpers
            m_runningHelpers.Add(helper);
            m_cnt++;

            return helper;
        }

        private void OnComplete(AsyncHelper _helper)
        {
            m_runningHelpers.Remove(_helper);
            GameObject go = _helper.gameObject;
            GameObject.Destroy(go);

            CheckIsComplete();
        }

        private void CheckIsComplete()
        {
            if (m_runningHelpers.Count == 0 && m_onComplete != null)
            {
                m_onComplete();
            }
        }
    }
}
