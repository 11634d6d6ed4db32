namespace NativeAccess.Configuration
{
    /// <summary>
    /// Hands configuration XML to the native layer; on LG phones the shared instance is
    /// LGEConfigurationManager.
    /// </summary>
    public class ConfigurationManager
    {
        private static readonly ConfigurationManager instance = DeviceInfo.Manufacturer == "LGE" ? new LGEConfigurationManager() : new ConfigurationManager();

        internal ConfigurationManager() { }

        public static bool ProcessConfiguration(string xml)
        {
            return instance.CMProcessConfiguration(xml);
        }

        protected virtual bool CMProcessConfiguration(string xml)
        {
            return NativeInterop.Shell.ProcessConfigXML(xml) == 0;
        }
    }
}
