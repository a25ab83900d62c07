/*
 * Component that AsyncContentLoader puts on a game object of its own to load translation sources
 * over several frames: one source a frame, then the completion callback with this helper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ValleRia.Localization
{
    public class AsyncHelper : MonoBehaviour
    {
        public void LoadSources(Action<IList<string>, ILangDictionary, object> _load, IList<string> _langs, ILangDictionary _dic, object[] _sources, Action<AsyncHelper> _onComplete)
        {
            StartCoroutine(Run(_load, _langs, _dic, _sources, _onComplete));
        }

        public void LoadSource(Action<IList<string>, ILangDictionary, object> _load, IList<string> _langs, ILangDictionary _dic, object _source, Action<AsyncHelper> _onComplete)
        {
            LoadSources(_load, _langs, _dic, new object[] { _source }, _onComplete);
        }

        private IEnumerator Run(Action<IList<string>, ILangDictionary, object> _load, IList<string> _langs, ILangDictionary _dic, object[] _sources, Action<AsyncHelper> _onComplete)
        {
            foreach (object source in _sources)
            {
                yield return null;
                _load(_langs, _dic, source);
            }
            _onComplete(this);
        }
    }
}
