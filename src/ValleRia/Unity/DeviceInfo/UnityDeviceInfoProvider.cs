using System;
using System.Collections.Generic;
using System.Linq;
using ValleRia.Core;
using ValleRia.DeviceInfo;
using UnityEngine;

namespace ValleRia.Unity.DeviceInfo
{
    /// <summary>
    /// Unity device info provider implementation for <see cref="IDeviceInfoProvider"/> using
    /// a <see cref="IDeviceIDProvider"/> for retrieving the device id.
    /// </summary>
    public class UnityDeviceInfoProvider : IDeviceInfoProvider
    {
        #region Properties: Private

        private readonly IDeviceIDProvider m_provider;

        private string m_language;
        private string m_deviceModel;

        private List<string> m_resolutions;

        private Dictionary<string, string> m_metadata;

        #endregion

        #region Init

        /// <summary>
        /// Initializes a new instance of the <see cref="UnityDeviceInfoProvider"/> class.
        /// </summary>
        public UnityDeviceInfoProvider()
            : this(new UnityDeviceIDProvider()) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnityDeviceInfoProvider"/> class.
        /// </summary>
        /// <param name="_idProvider">Id provider.</param>
        public UnityDeviceInfoProvider(IDeviceIDProvider _idProvider)
        {
            m_provider = _idProvider;

            m_language = UnityEngine.Application.systemLanguage.ToString();
            m_deviceModel = SystemInfo.deviceModel;

            m_resolutions = new List<Resolution>(Screen.resolutions)
                .Select(res => res.width + "x" + res.height).ToList();

            m_metadata = new Dictionary<string, string>
            {
                { "os", SystemInfo.operatingSystem },
                { "processor_count", SystemInfo.processorCount.ToString() },
                { "unity_version", UnityEngine.Application.unityVersion }
            };
        }

        #endregion

        #region Properties: IDeviceInfoProvider

        /// <summary>
        /// Gets the application version in string representation, i.e ("0.4.3", "1.0,", "1.0.1a").
        /// </summary>
        /// <value>The application version.</value>
        public string AppVersion
        {
            get
            {
                return SW.AppHelper.Version;
            }
        }

        /// <summary>
        /// Gets the type of the device. Possible values are determined by the ValleRia Studios'
        /// platform naming convention: 'apple', 'ios', 'android', 'playstation', 'playstation portable', etc.
        /// </summary>
        /// <value>Device type.</value>
        public string Type
        {
            get
            {
                return SW.CurrentPlatformName;
            }
        }

        /// <summary>
        /// Gets the device ID. The value of this property depends on the <see cref="IDeviceIDProvider"/>
        /// being used.
        /// </summary>
        /// <value>Device ID.</value>
        public string DeviceId
        {
            get
            {
                return m_provider.DeviceId;
            }
        }

        /// <summary>
        /// Gets the device language. Possible values are those defined by .NET's culture name conventions.
        /// (http://msdn.microsoft.com/en-us/library/ee825488(v=cs.20).aspx#bkmk_cultureNames)
        /// </summary>
        /// <value>Device language.</value>
        public string DeviceLanguage
        {
            get
            {
                return m_language;
            }
        }

        /// <summary>
        /// Gets the device model.
        /// </summary>
        /// <value>String representation of the device model.</value>
        public string Model
        {
            get
            {
                return m_deviceModel;
            }
        }

        /// <summary>
        /// Gets a list of screen resolutions in string format, i.e ["720x480", "1280x720"].
        /// </summary>
        /// <value>Screen resolutions.</value>
        public IList<string> ScreenResolutions
        {
            get
            {
                return m_resolutions;
            }
        }

        /// <summary>
        /// Gets a collection of unique key-value pairs to act as extra info on top of the information
        /// provided by the other properties.
        /// </summary>
        /// <value>Metadata dictionary.</value>
        public IDictionary<string, string> Metadata
        {
            get
            {
                return m_metadata;
            }
        }

        /// <summary>
        /// Gets the device's market:
        /// iTunes, Steam, Windows Market, Google Play, Amazon, etc...
        /// </summary>
        /// <value>Market where the App was downloaded</value>
        public string Market
        {
            get
            {
                return SW.CurrentPlatformMarketName;
            }
        }

        /// <summary>
        /// Gets the device token.
        /// </summary>
        /// <value>Device token.</value>
        public string DeviceToken
        {
            get
            {
                return string.Empty;
            }
        }

        #endregion
    }
}
