/*
 * Passes on the device information of the given provider and adds the backend client's version.
 */
using System.Collections.Generic;
using ValleRia.DeviceInfo;

namespace Brimenex.DeviceInfo
{
	/// <summary>
	/// Wraps another device info provider. Every device property is read through to it on each
	/// access; only LuminusVersion is held here.
	/// </summary>
	public class LuminusDeviceInfoProvider : ILuminusDeviceInfoProvider
	{
		private IDeviceInfoProvider m_provider;
		/// <summary>
		/// Set once by the constructor, since the wrapped provider has no version of the backend
		/// client to give.
		/// </summary>
		private string m_luminusVersion;

		public LuminusDeviceInfoProvider(IDeviceInfoProvider _provider, string _luminusVersion)
		{
			m_provider = _provider;
			m_luminusVersion = _luminusVersion;
		}

		public string LuminusVersion { get { return m_luminusVersion; } }

		public string AppVersion { get { return m_provider.AppVersion; } }

		public string Type { get { return m_provider.Type; } }

		public string DeviceId { get { return m_provider.DeviceId; } }

		public string DeviceLanguage { get { return m_provider.DeviceLanguage; } }

		public string Model { get { return m_provider.Model; } }

		public IList<string> ScreenResolutions { get { return m_provider.ScreenResolutions; } }

		public IDictionary<string, string> Metadata { get { return m_provider.Metadata; } }

		public string Market { get { return m_provider.Market; } }

		public string DeviceToken { get { return m_provider.DeviceToken; } }

		/// <summary>
		/// Embeds the wrapped provider's own ToString, so its description appears nested inside
		/// this one.
		/// </summary>
		public override string ToString()
		{
			return string.Format("[LuminusDeviceInfoProvider: {0}, LuminusVersion={1}]", m_provider, m_luminusVersion);
		}
	}
}
