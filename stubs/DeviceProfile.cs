// Stand-in for the phone itself: its settings come from the device profile, and what changes
// the device is written on the device log.
using System;
using System.IO;

namespace Stubs
{
    /// <summary>
    /// The device profile is the file named by NATIVEACCESS_DEVICE, one Name=value line a key,
    /// read afresh on every call. The device log is standard error.
    /// </summary>
    internal static class DeviceProfile
    {
        internal static string Get(string key)
        {
            string path = Environment.GetEnvironmentVariable("NATIVEACCESS_DEVICE");
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return null;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                if (line.StartsWith(key + "=", StringComparison.Ordinal))
                {
                    return line.Substring(key.Length + 1);
                }
            }
            return null;
        }

        internal static void Log(string call, params object[] arguments)
        {
            Console.Error.WriteLine("device: " + call + " " + string.Join(" ", arguments));
        }

        /// <summary>
        /// LG's driver is there only on an LG phone; elsewhere a call fails as a missing driver does.
        /// </summary>
        internal static void RequireLGDriver()
        {
            if (Get("DeviceManufacturer") != "LGE")
            {
                throw new DllNotFoundException("LG's driver is not on this device");
            }
        }
    }
}
