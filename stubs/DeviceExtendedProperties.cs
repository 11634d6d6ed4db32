// Stand-in for the phone SDK's Microsoft.Phone.Info.DeviceExtendedProperties, on the device profile.
using System;
using System.Diagnostics;
using System.Globalization;
using Stubs;

namespace Microsoft.Phone.Info
{
    public static class DeviceExtendedProperties
    {
        /// <summary>
        /// Reads profile key DeviceExtendedProperties.name; the application's memory figures are
        /// this process's.
        /// </summary>
        public static bool TryGetValue(string propertyName, out object propertyValue)
        {
            propertyValue = null;
            if (propertyName == "ApplicationCurrentMemoryUsage" || propertyName == "ApplicationPeakMemoryUsage")
            {
                Process process = Process.GetCurrentProcess();
                propertyValue = propertyName == "ApplicationCurrentMemoryUsage" ? process.WorkingSet64 : process.PeakWorkingSet64;
                return true;
            }
            string text = DeviceProfile.Get("DeviceExtendedProperties." + propertyName);
            if (text == null)
            {
                return false;
            }
            if (propertyName == "DeviceTotalMemory")
            {
                propertyValue = long.Parse(text, CultureInfo.InvariantCulture);
            }
            else if (propertyName == "DeviceUniqueId")
            {
                propertyValue = Convert.FromHexString(text);
            }
            else
            {
                propertyValue = text;
            }
            return true;
        }
    }
}
