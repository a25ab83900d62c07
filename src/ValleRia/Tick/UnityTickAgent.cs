/*
 * Calls the base class's SendTick once per frame from a persistent hidden GameObject, whose
 * UnityTickComponent calls OnUpdate. Deltas are unscaled real seconds from
 * Time.realtimeSinceStartup, and the first tick after Start carries zero.
 */
using System;
using UnityEngine;
using ValleRia.Logging;
using ValleRia.Events;

namespace ValleRia.Tick
{
	public class UnityTickAgent : AbstractTickAgent, IUnityTickAgent
	{
		private UnityTickComponent m_tickComponent;
		private float m_lastTimeStamp;
		private bool m_hasSendFirst;

		public UnityTickAgent() : base()
		{
			Start();
		}

		public override void Start()
		{
			// Start does nothing while a component exists. After Stop it builds a new object and
			// resets the first-tick flag.
			if (m_tickComponent == null)
			{
				GameObject _tickCompObj = new GameObject("UnityTickAgent");
				m_tickComponent = _tickCompObj.AddComponent<UnityTickComponent>();
				UnityEngine.Object.DontDestroyOnLoad(_tickCompObj);
				m_tickComponent.m_tickAgent = this;
				m_lastTimeStamp = Time.realtimeSinceStartup;
				m_hasSendFirst = false;
			}
		}

		public override void Stop()
		{
			UnityEngine.Object.Destroy(m_tickComponent.gameObject);
			m_tickComponent = null;
		}

		public void OnUpdate () {
			if (!m_hasSendFirst)
			{
				// Sents the first tick without time delta.
				m_hasSendFirst = true;
				this.SendTick(0);
				m_lastTimeStamp = Time.realtimeSinceStartup;
			}
			else
			{
				// Subsequent ticks have the delta.
				float _deltaTime = (Time.realtimeSinceStartup - m_lastTimeStamp);
				// Example: updates at 10.000 s and 10.016 s send a delta of 0.016.
				m_lastTimeStamp = Time.realtimeSinceStartup;
				this.SendTick(_deltaTime);
			}
		}
	}
}
