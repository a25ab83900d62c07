/*
 * Global holder of the active theme. ActivateTheme looks the theme up, swaps its resources into
 * the shared atlas wrapper, then dispatches ThemeUpdatedEvent with the old and new names.
 */
using ValleRia.Events;
using ValleRia.Utils;
using UnityEngine;

public class ThemeSelector : EventDispatcher
{
	private static ThemeSelector 	instance = new ThemeSelector();

	private ThemeInfo				m_theme;
	private ReferenceAtlasWrapper	m_tileAtlasWrapper;

	public ThemeSelector()
	{
		m_theme = null;
		m_tileAtlasWrapper = new ReferenceAtlasWrapper();
	}

	public static ThemeSelector Instance
	{ 
		get 
		{ 
			return instance; 
		} 
	}

	public void ActivateTheme(string _themeID)
	{
		ThemeInfo oldTheme = m_theme;
		
		// Throws for an unknown ID before m_theme changes. On the first activation, the old name
		// sent in the event is null.
		m_theme = ThemeInfoProvider.GetTheme(_themeID);

		ResourcePreloader.ReplaceThemeResources(m_theme.Name, m_tileAtlasWrapper);

		DispatchEvent(new ThemeUpdatedEvent(oldTheme != null ? oldTheme.Name : null, m_theme.Name));
	}

	public ThemeInfo ActiveTheme
	{
		// Falls back to the default "Plain" theme until a theme has been activated.
		get { return m_theme ?? ThemeInfoProvider.DefaultThemeInfo; }
	}

	public string ActiveThemeName
	{
		get { return ActiveTheme.Name; }
	}
}
