// Stand-in for LG's driver (LGEInterop): there only when the device profile's
// DeviceManufacturer is LGE; each request goes to the device log.
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Xml;
using Stubs;

namespace LGEInterop
{
    public static class MfgTest
    {
        /// <summary>
        /// Throws when the XML doesn't parse.
        /// </summary>
        public static void ChangeConfigXML(string xml)
        {
            DeviceProfile.RequireLGDriver();
            new XmlDocument().LoadXml(xml);
            DeviceProfile.Log("ChangeConfigXML", xml);
        }
    }

    /// <summary>
    /// hkey and value are native pointer parameters: the driver reads them. retVal is the profile's
    /// LGERegistryError, the Win32 error the phone's registry gives, or 0 when it takes the value.
    /// </summary>
    public static class SystemInfo
    {
        public static void RegSetValueDWORD(out int hkey, string subkey, string valueName, out uint value, out int retVal)
        {
            Unsafe.SkipInit(out hkey);
            Unsafe.SkipInit(out value);
            DeviceProfile.RequireLGDriver();
            retVal = RegistryError();
            if (retVal == 0)
            {
                DeviceProfile.Log("RegSetValueDWORD", hkey, subkey, valueName, value);
            }
        }

        public static void RegSetValueSZ(out int hkey, string subkey, string valueName, string value, out int retVal)
        {
            Unsafe.SkipInit(out hkey);
            DeviceProfile.RequireLGDriver();
            retVal = RegistryError();
            if (retVal == 0)
            {
                DeviceProfile.Log("RegSetValueSZ", hkey, subkey, valueName, value);
            }
        }

        private static int RegistryError()
        {
            string error = DeviceProfile.Get("LGERegistryError");
            return error == null ? 0 : int.Parse(error, CultureInfo.InvariantCulture);
        }
    }
}
