/*
 * Unity calls Update each frame, and it forwards the call to the assigned agent, skipping frames
 * before one is assigned.
 */
using UnityEngine;

namespace ValleRia.Tick
{
	public class UnityTickComponent : MonoBehaviour
	{
		public IUnityTickAgent m_tickAgent{ get; set; }
		
		void Update()
		{
			// Unity's 'Update' method.
			if (m_tickAgent != null)
			{
				m_tickAgent.OnUpdate();
			}
		}
	}
}
