/*
 * Reads application settings from the configuration file of the executable whose path is given to
 * the constructor. The Configuration property opens that file on first use and caches it. If
 * opening throws, the exception is swallowed and the property stays null, so the next access tries
 * again. GetAppSetting returns a key's value, or an empty string when the file or key is missing
 * or the value is empty.
 */
using System;
using System.Configuration;

namespace Custom.Fiscal.RUSProtocolAPI.AppConfig
{
    public class APIConfiguration
    {
        private string _assemblyLocation;

        private System.Configuration.Configuration _configuration;

        public APIConfiguration(string assemblyLocation)
        {
            _assemblyLocation = assemblyLocation;
        }

        private System.Configuration.Configuration Configuration
        {
            get
            {
                if (_configuration == null)
                {
                    try
                    {
                        _configuration = ConfigurationManager.OpenExeConfiguration(_assemblyLocation);
                    }
                    catch (Exception)
                    {
                    }
                }
                return _configuration;
            }
        }

        public string GetAppSetting(string key)
        {
            string value = String.Empty;
            if (Configuration != null)
            {
                KeyValueConfigurationElement kValue = Configuration.AppSettings.Settings[key];
                if (kValue != null)
                {
                    string tempValue = kValue.Value;
                    if (!String.IsNullOrEmpty(tempValue))
                    {
                        value = tempValue;
                    }
                }
            }
            return value;
        }
    }
}
