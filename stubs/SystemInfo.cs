// Stand-in for the phone's NativeInterop.SystemInfo: each GetX reads profile key X.
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Stubs;

namespace NativeInterop
{
    public class SystemInfo
    {
        private const int ERROR_NOT_FOUND = 1168;

        public int GetDeviceManufacturer(out string value)
        {
            return Read(out value);
        }

        public int GetDeviceModel(out string value)
        {
            return Read(out value);
        }

        public int GetDeviceName(out string value)
        {
            return Read(out value);
        }

        public int GetDeviceFriendlyName(out string value)
        {
            return Read(out value);
        }

        public int GetOEMName(out string value)
        {
            return Read(out value);
        }

        public int GetOEMDeviceName(out string value)
        {
            return Read(out value);
        }

        public int GetMobileOperatorName(out string value)
        {
            return Read(out value);
        }

        public int GetMobileOperatorDeviceName(out string value)
        {
            return Read(out value);
        }

        public int GetDeviceFirmwareRevision(out string value)
        {
            return Read(out value);
        }

        public int GetDeviceHardwareRevision(out string value)
        {
            return Read(out value);
        }

        public int GetRadioSoftwareRevision(out string value)
        {
            return Read(out value);
        }

        public int GetRadioHardwareRevision(out string value)
        {
            return Read(out value);
        }

        public int GetBootloaderVersion(out string value)
        {
            return Read(out value);
        }

        public int GetSoCVersion(out string value)
        {
            return Read(out value);
        }

        public int GetROMVersion(out string value)
        {
            return Read(out value);
        }

        public int GetROMLanguage(out string value)
        {
            return Read(out value);
        }

        public int GetChassisType(out int value)
        {
            return Read(out value);
        }

        public int GetProcessorName(out string value)
        {
            return Read(out value);
        }

        public int GetProcessorManufacturer(out string value)
        {
            return Read(out value);
        }

        public int GetProcessorCore(out string value)
        {
            return Read(out value);
        }

        public int GetProcessorVersion(out int value)
        {
            return Read(out value);
        }

        public int GetProcessorRevision(out int value)
        {
            return Read(out value);
        }

        public int GetProcessorCoreRevision(out int value)
        {
            return Read(out value);
        }

        public int GetProcessorCatalogNumber(out string value)
        {
            return Read(out value);
        }

        public int GetProcessorInstructionSet(out int value)
        {
            return Read(out value);
        }

        public int GetProcessorClockSpeed(out int value)
        {
            return Read(out value);
        }

        public int GetScreenColorDepth(out int value)
        {
            return Read(out value);
        }

        public int GetScreenColorPlanes(out int value)
        {
            return Read(out value);
        }

        public int GetScreenNumColors(out int value)
        {
            return Read(out value);
        }

        public int GetBatteryPowerStatus(out byte value)
        {
            return Read(out value);
        }

        public int GetBatteryChargeStatus(out byte value)
        {
            return Read(out value);
        }

        public int GetBatteryPowerLevel(out byte value)
        {
            return Read(out value);
        }

        public int GetBatteryVoltage(out int value)
        {
            return Read(out value);
        }

        public int GetBatteryCurrent(out int value)
        {
            return Read(out value);
        }

        public int GetBatteryAverageCurrent(out int value)
        {
            return Read(out value);
        }

        public int GetBatteryAverageInterval(out int value)
        {
            return Read(out value);
        }

        public int GetBatterymAHourConsumed(out int value)
        {
            return Read(out value);
        }

        public int GetBatteryTemperature(out int value)
        {
            return Read(out value);
        }

        public int GetBatteryChemistry(out byte value)
        {
            return Read(out value);
        }

        public int GetCurrentOperatorName(out string value)
        {
            return Read(out value);
        }

        public int GetPhoneSignalStrength(out int value)
        {
            return Read(out value);
        }

        public int GetCellularSystemAvailable(out uint value)
        {
            return Read(out value);
        }

        public int GetCellularSystemConnected(out uint value)
        {
            return Read(out value);
        }

        public int GetScreenResolution(out int width, out int height)
        {
            return ReadPair(out width, out height);
        }

        public int GetScreenDPIRes(out int horizontal, out int vertical)
        {
            return ReadPair(out horizontal, out vertical);
        }

        public int GetMemoryInfo(out uint totalPhysical, out uint availablePhysical, out uint totalVirtual, out uint availableVirtual, out int load)
        {
            string[] fields = Fields();
            totalPhysical = Field<uint>(fields, 0);
            availablePhysical = Field<uint>(fields, 1);
            totalVirtual = Field<uint>(fields, 2);
            availableVirtual = Field<uint>(fields, 3);
            load = Field<int>(fields, 4);
            return fields == null ? ERROR_NOT_FOUND : 0;
        }

        public int GetWiFiMacAddress(IntPtr address)
        {
            return ReadMacAddress(address);
        }

        public int GetBluetoothMacAddress(IntPtr address)
        {
            return ReadMacAddress(address);
        }

        /// <summary>
        /// The profile key is the calling method's name less "Get".
        /// </summary>
        private static string Key(string method)
        {
            return DeviceProfile.Get(method.Substring("Get".Length));
        }

        private static T Number<T>(string text)
        {
            return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
        }

        private static int Read<T>(out T value, [CallerMemberName] string method = null)
        {
            string text = Key(method);
            value = text == null ? default(T) : Number<T>(text);
            return text == null ? ERROR_NOT_FOUND : 0;
        }

        private static string[] Fields([CallerMemberName] string method = null)
        {
            string text = Key(method);
            return text == null ? null : text.Split(',');
        }

        /// <summary>
        /// The field at index, or the type's default when the key is absent.
        /// </summary>
        private static T Field<T>(string[] fields, int index)
        {
            return fields == null ? default(T) : Number<T>(fields[index]);
        }

        private static int ReadPair(out int first, out int second, [CallerMemberName] string method = null)
        {
            string[] fields = Fields(method);
            first = Field<int>(fields, 0);
            second = Field<int>(fields, 1);
            return fields == null ? ERROR_NOT_FOUND : 0;
        }

        /// <summary>
        /// Writes the key's 12 hex digits as six bytes at the address.
        /// </summary>
        private static int ReadMacAddress(IntPtr address, [CallerMemberName] string method = null)
        {
            string text = Key(method);
            if (text == null)
            {
                return ERROR_NOT_FOUND;
            }
            Marshal.Copy(Convert.FromHexString(text), 0, address, 6);
            return 0;
        }
    }
}
