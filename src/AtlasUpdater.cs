/*
 * Loads every atlas collection in m_atlases through a single wrapper on Awake, and destroys them
 * through that same wrapper on OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

public class AtlasUpdater : MonoBehaviour
{
	private ReferenceAtlasWrapper m_wrapper;
	public List<UIAtlasCollection> m_atlases = new List<UIAtlasCollection>(new[]{new UIAtlasCollection()});
	
	private void Awake()
	{
		m_wrapper = new ReferenceAtlasWrapper(m_atlases);
		m_wrapper.LoadAll();
	}
	
	private void OnDestroy()
	{
		m_wrapper.DestroyAll();
	}
}
