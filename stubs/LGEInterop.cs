// Stand-in for LG's driver (LGEInterop): there only when the device profile's
// DeviceManufacturer is LGE; each request goes to the device log.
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
    /// hkey and value are native pointer parameters: the driver reads them.
    /// </summary>
    public static class SystemInfo
    {
        public static void RegSetValueDWORD(out int hkey, string subkey, string valueName, out uint value, out int retVal)
        {
            Unsafe.SkipInit(out hkey);
            Unsafe.SkipInit(out value);
            DeviceProfile.RequireLGDriver();
            DeviceProfile.Log("RegSetValueDWORD", hkey, subkey, valueName, value);
            retVal = 0;
        }

        public static void RegSetValueSZ(out int hkey, string subkey, string valueName, string value, out int retVal)
        {
            Unsafe.SkipInit(out hkey);
            DeviceProfile.RequireLGDriver();
            DeviceProfile.Log("RegSetValueSZ", hkey, subkey, valueName, value);
            retVal = 0;
        }
    }
}
