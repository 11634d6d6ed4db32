/*
 * Exposes device, processor, screen, memory, battery, radio and network-adapter facts as static
 * read-only properties. Each getter asks NativeInterop.SystemInfo when it is non-null; most accept
 * its out value only when the call returns ErrorSuccess. Several identity, version and memory
 * properties then fall back to Microsoft.Phone.Info.DeviceExtendedProperties, and the rest return
 * null, 0 or a blank buffer. Nothing is cached, so every read makes fresh calls. The battery,
 * signal and cellular getters return whatever the out parameter holds after the call, without
 * comparing the return code.
 */
using Microsoft.Phone.Info;

namespace NativeAccess
{
    /// <summary>
    /// Holds no state besides the constant below, so properties can be read in any order, and each
    /// read goes back to the native layer or the property store.
    /// </summary>
    public static class DeviceInfo
    {
        /// <summary>
        /// Status code that NativeInterop.SystemInfo methods return on success; any other value
        /// makes the guarded properties treat the native answer as unavailable.
        /// </summary>
        const int ErrorSuccess = 0;

        /// <summary>
        /// The native manufacturer wins only when the call succeeds and yields a non-empty string.
        /// An empty or failed answer falls through to the DeviceManufacturer extended property, and
        /// a stored value that is not a string comes back as null through the as cast.
        /// </summary>
        public static string Manufacturer
        {
            get
            {
                string manufacturer;
                // The null check comes first so that a missing native interface short-circuits the
                // && before any method is called on it.
                if (NativeInterop.SystemInfo != null && NativeInterop.SystemInfo.GetDeviceManufacturer(out manufacturer) == ErrorSuccess)
                {
                    if (!string.IsNullOrEmpty(manufacturer))
                        return manufacturer;
                }
                object result;
                // TryGetValue returning false means the property store has no such key, so the
                // getter returns null instead of throwing.
                if (!DeviceExtendedProperties.TryGetValue("DeviceManufacturer", out result))
                    return null;
                return result as string;
            }
        }

        /// <summary>
        /// Unlike Manufacturer, a successful native answer is returned as it is, even when empty,
        /// and there is no second source, so callers must handle null.
        /// </summary>
        public static string Model
        {
            get
            {
                string model;
                if (NativeInterop.SystemInfo != null && NativeInterop.SystemInfo.GetDeviceModel(out model) == ErrorSuccess)
                    return model;
                return null; // no Microsoft.Phone.Info.DeviceExtendedProperties property
            }
        }

        /// <summary>
        /// Same two-stage lookup as Manufacturer, with DeviceName as the fallback key; for example,
        /// a native call that succeeds with an empty string still leads to the extended property
        /// value.
        /// </summary>
        public static string Name
        {
            get
            {
                string name;
                if (NativeInterop.SystemInfo != null && NativeInterop.SystemInfo.GetDeviceName(out name) == ErrorSuccess)
                {
                    if (!string.IsNullOrEmpty(name))
                        return name;
                }
                object result;
                if (!DeviceExtendedProperties.TryGetValue("DeviceName", out result))
                    return null;
                return result as string;
            }
        }

        /// <summary>
        /// Native only: null when SystemInfo is absent or the call returns anything but
        /// ErrorSuccess.
        /// </summary>
        public static string FriendlyName
        {
            get
            {
                string friendlyName;
                if (NativeInterop.SystemInfo != null && NativeInterop.SystemInfo.GetDeviceFriendlyName(out friendlyName) == ErrorSuccess)
                    return friendlyName;
                return null; // no Microsoft.Phone.Info.DeviceExtendedProperties property
            }
        }

        /// <summary>
        /// Read only from the DeviceUniqueId extended property, never from native code. The direct
        /// cast means a stored value that is not a byte array raises InvalidCastException instead
        /// of yielding null.
        /// </summary>
        public static byte[] UniqueID
        {
            get
            {
                object result;
                if (!DeviceExtendedProperties.TryGetValue("DeviceUniqueId", out result))
                    return null;
                return (byte[])result;
            }
        }

        /// <summary>
        /// Native only, like the other string getters below that end in a plain null return; a
        /// failed status code yields null rather than an empty string.
        /// </summary>
        public static string OEMName
        {
            get
            {
                string oemName;
                if (NativeInterop.SystemInfo != null && NativeInterop.SystemInfo.GetOEMName(out oemName) == ErrorSuccess)
                    return oemName;
                return null; // no Microsoft.Phone.Info.DeviceExtendedProperties property
            }
        }

        public static string OEMDeviceName
        {
            get
            {
                string oemDeviceName;
                if (NativeInterop.SystemInfo != null && NativeInterop.SystemInfo.GetOEMDeviceName(out oemDeviceName) == ErrorSuccess)
                    return oemDeviceName;
                return null; // no Microsoft.Phone.Info.DeviceExtendedProperties property
            }
        }

        /// <summary>
        /// Describes the device as reported by the native layer; CurrentOperatorName further down
        /// uses a separate native call.
        /// </summary>
        public static string MobileOperatorName
        {
            get
            {
                string mobileOperatorName;
                if (NativeInterop.SystemInfo != null && NativeInterop.SystemInfo.GetMobileOperatorName(out mobileOperatorName) == ErrorSuccess)
                    return mobileOperatorName;
                return null; // no Microsoft.Phone.Info.DeviceExtendedProperties property
            }
        }

        public static string MobileOperatorDeviceName
        {
            get
            {
                string mobileOperatorDeviceName;
                if (NativeInterop.SystemInfo != null && NativeInterop.SystemInfo.GetMobileOperatorDeviceName(out mobileOperatorDeviceName) == ErrorSuccess)
                    return mobileOperatorDeviceName;
                return null; // no Microsoft.Phone.Info.DeviceExtendedProperties property
            }
        }

        /// <summary>
        /// Two-stage lookup: a non-empty native revision first, otherwise the DeviceFirmwareVersion
        /// extended property, otherwise null.
        /// </summary>
        public static string FirmwareRevision
        {
            get
            {
                string firmwareRevision;
                if (NativeInterop.SystemInfo != null && NativeInterop.SystemInfo.GetDeviceFirmwareRevision(out firmwareRevision) == ErrorSuccess)
                {
                    if (!string.IsNullOrEmpty(firmwareRevision))
                        return firmwareRevision;
                }
                object result;
                if (!DeviceExtendedProperties.TryGetValue("DeviceFirmwareVersion", out result))
                    return null;
                return result as string;
            }
        }

        /// <summary>
        /// Same pattern as FirmwareRevision, with DeviceHardwareVersion as the fallback key.
        /// </summary>
        public static string HardwareRevision
        {
            get
            {
                string hardwareRevision;
                if (NativeInterop.SystemInfo != null && NativeInterop.SystemInfo.GetDeviceHardwareRevision(out hardwareRevision) == ErrorSuccess)
                {
                    if (!string.IsNullOrEmpty(hardwareRevision))
                        return hardwareRevision;
                }
                object result;
                if (!DeviceExtendedProperties.TryGetValue("DeviceHardwareVersion", out result))
                    return null;
                return result as string;
            }
        }

        /// <summary>
        /// Native only; no extended-property key is consulted, so null is the only answer when the
        /// native layer is missing.
        /// </summary>
        public static string RadioSoftwareRevision
        {
            get
            {
                string radioSoftwareRevision;
                if (NativeInterop.SystemInfo != null && NativeInterop.SystemInfo.GetRadioSoftwareRevision(out radioSoftwareRevision) == ErrorSuccess)
                    return radioSoftwareRevision;
                return null; // no Microsoft.Phone.Info.DeviceExtendedProperties property
            }
        }

        public static string RadioHardwareRevision
        {
            get
            {
                string radioHardwareRevision;
                if (NativeInterop.SystemInfo != null && NativeInterop.SystemInfo.GetRadioHardwareRevision(out radioHardwareRevision) == ErrorSuccess)
                    return radioHardwareRevision;
                return null; // no Microsoft.Phone.Info.DeviceExtendedProperties property
            }
        }

        public static string BootloaderVersion
        {
            get
            {
                string bootloaderVersion;
                if (NativeInterop.SystemInfo != null && NativeInterop.SystemInfo.GetBootloaderVersion(out bootloaderVersion) == ErrorSuccess)
                    return bootloaderVersion;
                return null; // no Microsoft.Phone.Info.DeviceExtendedProperties property
            }
        }

        /// <summary>
        /// Native only; the string is returned unchanged, so an empty native value passes through
        /// as empty.
        /// </summary>
        public static string SoCVersion
        {
            get
            {
                string socVersion;
                if (NativeInterop.SystemInfo != null && NativeInterop.SystemInfo.GetSoCVersion(out socVersion) == ErrorSuccess)
                    return socVersion;
                return null; // no Microsoft.Phone.Info.DeviceExtendedProperties property
            }
        }

        public static string ROMVersion
        {
            get
            {
                string romVersion;
                if (NativeInterop.SystemInfo != null && NativeInterop.SystemInfo.GetROMVersion(out romVersion) == ErrorSuccess)
                    return romVersion;
                return null; // no Microsoft.Phone.Info.DeviceExtendedProperties property
            }
        }

        /// <summary>
        /// Native only, with the same null-on-failure rule as ROMVersion.
        /// </summary>
        public static string ROMLanguage
        {
            get
            {
                string romLanguage;
                if (NativeInterop.SystemInfo != null && NativeInterop.SystemInfo.GetROMLanguage(out romLanguage) == ErrorSuccess)
                    return romLanguage;
                return null; // no Microsoft.Phone.Info.DeviceExtendedProperties property
            }
        }

        /// <summary>
        /// Returns the native chassis code on success and 1 otherwise, so unlike the other integer
        /// properties, an unavailable native layer does not read as 0.
        /// </summary>
        public static int ChassisType
        {
            get
            {
                int type;
                if (NativeInterop.SystemInfo != null && NativeInterop.SystemInfo.GetChassisType(out type) == ErrorSuccess)
                    return type;
                return 1;
            }
        }

        /// <summary>
        /// String processor properties share the native-only, null-on-failure pattern.
        /// </summary>
        public static string ProcessorName
        {
            get
            {
                string name;
                if (NativeInterop.SystemInfo != null && NativeInterop.SystemInfo.GetProcessorName(out name) == ErrorSuccess)
                    return name;
                return null; // no Microsoft.Phone.Info.DeviceExtendedProperties property
            }
        }

        public static string ProcessorManufacturer
        {
            get
            {
                string manufacturer;
                if (NativeInterop.SystemInfo != null && NativeInterop.SystemInfo.GetProcessorManufacturer(out manufacturer) == ErrorSuccess)
                    return manufacturer;
                return null; // no Microsoft.Phone.Info.DeviceExtendedProperties property
            }
        }

        public static string ProcessorCore
        {
            get
            {
                string core;
                if (NativeInterop.SystemInfo != null && NativeInterop.SystemInfo.GetProcessorCore(out core) == ErrorSuccess)
                    return core;
                return null; // no Microsoft.Phone.Info.DeviceExtendedProperties property
            }
        }

        /// <summary>
        /// Integer processor properties use 0 as the unavailable value, which callers cannot tell
        /// apart from a genuine native 0.
        /// </summary>
        public static int ProcessorVersion
        {
            get
            {
                int processorVersion;
                if (NativeInterop.SystemInfo != null && NativeInterop.SystemInfo.GetProcessorVersion(out processorVersion) == ErrorSuccess)
                    return processorVersion;
                return 0; // no Microsoft.Phone.Info.DeviceExtendedProperties property
            }
        }

        public static int ProcessorRevision
        {
            get
            {
                int processorRevision;
                if (NativeInterop.SystemInfo != null && NativeInterop.SystemInfo.GetProcessorRevision(out processorRevision) == ErrorSuccess)
                    return processorRevision;
                return 0; // no Microsoft.Phone.Info.DeviceExtendedProperties property
            }
        }

        public static int ProcessorCoreRevision
        {
            get
            {
                int processorCoreRevision;
                if (NativeInterop.SystemInfo != null && NativeInterop.SystemInfo.GetProcessorCoreRevision(out processorCoreRevision) == ErrorSuccess)
                    return processorCoreRevision;
                return 0; // no Microsoft.Phone.Info.DeviceExtendedProperties property
            }
        }

        public static string ProcessorCatalogNumber
        {
            get
            {
                string processorCatalogNumber;
                if (NativeInterop.SystemInfo != null && NativeInterop.SystemInfo.GetProcessorCatalogNumber(out processorCatalogNumber) == ErrorSuccess)
                    return processorCatalogNumber;
                return null; // no Microsoft.Phone.Info.DeviceExtendedProperties property
            }
        }

        /// <summary>
        /// The native integer is returned without mapping it to any named set of values.
        /// </summary>
        public static int ProcessorInstructionSet
        {
            get
            {
                int processorInstructionSet;
                if (NativeInterop.SystemInfo != null && NativeInterop.SystemInfo.GetProcessorInstructionSet(out processorInstructionSet) == ErrorSuccess)
                    return processorInstructionSet;
                return 0; // no Microsoft.Phone.Info.DeviceExtendedProperties property
            }
        }

        public static int ProcessorClockSpeed
        {
            get
            {
                int processorClockSpeed;
                if (NativeInterop.SystemInfo != null && NativeInterop.SystemInfo.GetProcessorClockSpeed(out processorClockSpeed) == ErrorSuccess)
                    return processorClockSpeed;
                return 0; // no Microsoft.Phone.Info.DeviceExtendedProperties property
            }
        }

        /// <summary>
        /// GetScreenResolution fills width and height together and this getter keeps only the
        /// width, so reading ScreenWidth and then ScreenHeight makes two separate native calls.
        /// </summary>
        public static int ScreenWidth
        {
            get
            {
                int screenWidth;
                int screenHeight;
                if (NativeInterop.SystemInfo != null && NativeInterop.SystemInfo.GetScreenResolution(out screenWidth, out screenHeight) == ErrorSuccess)
                    return screenWidth;
                return 0; // no Microsoft.Phone.Info.DeviceExtendedProperties property
            }
        }

        /// <summary>
        /// The height half of the same GetScreenResolution call; 0 when unavailable.
        /// </summary>
        public static int ScreenHeight
        {
            get
            {
                int screenWidth;
                int screenHeight;
                if (NativeInterop.SystemInfo != null && NativeInterop.SystemInfo.GetScreenResolution(out screenWidth, out screenHeight) == ErrorSuccess)
                    return screenHeight;
                return 0; // no Microsoft.Phone.Info.DeviceExtendedProperties property
            }
        }

        /// <summary>
        /// Comes from GetScreenDPIRes, a different native call from the one behind ScreenWidth;
        /// this getter keeps the first out value.
        /// </summary>
        public static int ScreenHorizontalResolution
        {
            get
            {
                int hres;
                int vres;
                if (NativeInterop.SystemInfo != null && NativeInterop.SystemInfo.GetScreenDPIRes(out hres, out vres) == ErrorSuccess)
                    return hres;
                return 0; // no Microsoft.Phone.Info.DeviceExtendedProperties property
            }
        }

        /// <summary>
        /// The second out value of GetScreenDPIRes; 0 when unavailable.
        /// </summary>
        public static int ScreenVerticalResolution
        {
            get
            {
                int hres;
                int vres;
                if (NativeInterop.SystemInfo != null && NativeInterop.SystemInfo.GetScreenDPIRes(out hres, out vres) == ErrorSuccess)
                    return vres;
                return 0; // no Microsoft.Phone.Info.DeviceExtendedProperties property
            }
        }

        public static int ScreenColorDepth
        {
            get
            {
                int colorBits;
                if (NativeInterop.SystemInfo != null && NativeInterop.SystemInfo.GetScreenColorDepth(out colorBits) == ErrorSuccess)
                    return colorBits;
                return 0; // no Microsoft.Phone.Info.DeviceExtendedProperties property
            }
        }

        /// <summary>
        /// Screen colour properties each make their own native call and use 0 for unavailable.
        /// </summary>
        public static int ScreenColorPlanes
        {
            get
            {
                int colorPlanes;
                if (NativeInterop.SystemInfo != null && NativeInterop.SystemInfo.GetScreenColorPlanes(out colorPlanes) == ErrorSuccess)
                    return colorPlanes;
                return 0; // no Microsoft.Phone.Info.DeviceExtendedProperties property
            }
        }

        public static int ScreenNumColors
        {
            get
            {
                int numColors;
                if (NativeInterop.SystemInfo != null && NativeInterop.SystemInfo.GetScreenNumColors(out numColors) == ErrorSuccess)
                    return numColors;
                return 0; // no Microsoft.Phone.Info.DeviceExtendedProperties property
            }
        }

        /// <summary>
        /// Each memory property calls GetMemoryInfo, which fills all five figures at once, and
        /// keeps one. The uint widens to long without loss, so a value such as 4294967295 stays
        /// positive.
        /// </summary>
        public static long TotalPhysicalMemory
        {
            get
            {
                uint totalPhysicalMemory;
                uint availablePhysicalMemory;
                uint totalVirtualMemory;
                uint availableVirtualMemory;
                int memoryLoad;
                if (NativeInterop.SystemInfo != null && NativeInterop.SystemInfo.GetMemoryInfo(out totalPhysicalMemory, out availablePhysicalMemory, out totalVirtualMemory, out availableVirtualMemory, out memoryLoad) == ErrorSuccess)
                    return totalPhysicalMemory;
                object result;
                // Only total physical memory has an extended-property fallback. The unboxing cast
                // to long needs the stored object to be a boxed long exactly, otherwise it throws
                // InvalidCastException.
                if (!DeviceExtendedProperties.TryGetValue("DeviceTotalMemory", out result))
                    return 0;
                return (long)result;
            }
        }

        /// <summary>
        /// No fallback here: 0 when native memory information is unavailable.
        /// </summary>
        public static long AvailablePhysicalMemory
        {
            get
            {
                uint totalPhysicalMemory;
                uint availablePhysicalMemory;
                uint totalVirtualMemory;
                uint availableVirtualMemory;
                int memoryLoad;
                if (NativeInterop.SystemInfo != null && NativeInterop.SystemInfo.GetMemoryInfo(out totalPhysicalMemory, out availablePhysicalMemory, out totalVirtualMemory, out availableVirtualMemory, out memoryLoad) == ErrorSuccess)
                    return availablePhysicalMemory;
                return 0; // no Microsoft.Phone.Info.DeviceExtendedProperties property
            }
        }

        public static long TotalVirtualMemory
        {
            get
            {
                uint totalPhysicalMemory;
                uint availablePhysicalMemory;
                uint totalVirtualMemory;
                uint availableVirtualMemory;
                int memoryLoad;
                if (NativeInterop.SystemInfo != null && NativeInterop.SystemInfo.GetMemoryInfo(out totalPhysicalMemory, out availablePhysicalMemory, out totalVirtualMemory, out availableVirtualMemory, out memoryLoad) == ErrorSuccess)
                    return totalVirtualMemory;
                return 0; // no Microsoft.Phone.Info.DeviceExtendedProperties property
            }
        }

        public static long AvailableVirtualMemory
        {
            get
            {
                uint totalPhysicalMemory;
                uint availablePhysicalMemory;
                uint totalVirtualMemory;
                uint availableVirtualMemory;
                int memoryLoad;
                if (NativeInterop.SystemInfo != null && NativeInterop.SystemInfo.GetMemoryInfo(out totalPhysicalMemory, out availablePhysicalMemory, out totalVirtualMemory, out availableVirtualMemory, out memoryLoad) == ErrorSuccess)
                    return availableVirtualMemory;
                return 0; // no Microsoft.Phone.Info.DeviceExtendedProperties property
            }
        }

        /// <summary>
        /// percentage of memory in use (0 to 100)
        /// </summary>
        public static int MemoryLoad
        {
            // Returned as the native int without clamping, and 0 when unavailable, which reads the
            // same as an idle device.
            get
            {
                uint totalPhysicalMemory;
                uint availablePhysicalMemory;
                uint totalVirtualMemory;
                uint availableVirtualMemory;
                int memoryLoad;
                if (NativeInterop.SystemInfo != null && NativeInterop.SystemInfo.GetMemoryInfo(out totalPhysicalMemory, out availablePhysicalMemory, out totalVirtualMemory, out availableVirtualMemory, out memoryLoad) == ErrorSuccess)
                    return memoryLoad;
                return 0; // no Microsoft.Phone.Info.DeviceExtendedProperties property
            }
        }

        /// <summary>
        /// Read only from the extended property store; 0 when the key is missing, and the unboxing
        /// cast expects a boxed long.
        /// </summary>
        public static long ApplicationCurrentMemoryUsage
        {
            get
            {
                object result;
                if (!DeviceExtendedProperties.TryGetValue("ApplicationCurrentMemoryUsage", out result))
                    return 0; 
                return (long)result;
            }
        }

        /// <summary>
        /// Same lookup as ApplicationCurrentMemoryUsage, under the ApplicationPeakMemoryUsage key.
        /// </summary>
        public static long ApplicationPeakMemoryUsage
        {
            get
            {
                object result;
                if (!DeviceExtendedProperties.TryGetValue("ApplicationPeakMemoryUsage", out result))
                    return 0; 
                return (long)result;
            }
        }

        /// <summary>
        /// Battery getters return 0, which converts to the enum's zero value, when SystemInfo is
        /// missing; otherwise they return whatever the out parameter holds after the call.
        /// </summary>
        public static BatteryPowerStatus BatteryPowerStatus
        {
            get
            {
                byte status;
                if (NativeInterop.SystemInfo == null)
                    return 0;
                NativeInterop.SystemInfo.GetBatteryPowerStatus(out status);
                // The byte is cast straight to BatteryPowerStatus, so a value with no named member
                // still comes back as a numeric enum value.
                return (BatteryPowerStatus)status;
            }
        }

        public static BatteryChargeStatus BatteryChargeStatus
        {
            get
            {
                byte status;
                if (NativeInterop.SystemInfo == null)
                    return 0;
                NativeInterop.SystemInfo.GetBatteryChargeStatus(out status);
                return (BatteryChargeStatus)status;
            }
        }

        /// <summary>
        /// Raw byte from native code, returned unchanged with no scaling.
        /// </summary>
        public static byte BatteryPowerLevel
        {
            get
            {
                byte level;
                if (NativeInterop.SystemInfo == null)
                    return 0;
                NativeInterop.SystemInfo.GetBatteryPowerLevel(out level);
                return level;
            }
        }

        public static int BatteryVoltage
        {
            get
            {
                int voltage;
                if (NativeInterop.SystemInfo == null)
                    return 0;
                NativeInterop.SystemInfo.GetBatteryVoltage(out voltage);
                return voltage;
            }
        }

        /// <summary>
        /// Raw native int, returned without unit conversion; BatteryAverageCurrent and the
        /// properties after it follow the same pattern.
        /// </summary>
        public static int BatteryCurrent
        {
            get
            {
                int current;
                if (NativeInterop.SystemInfo == null)
                    return 0;
                NativeInterop.SystemInfo.GetBatteryCurrent(out current);
                return current;
            }
        }

        public static int BatteryAverageCurrent
        {
            get
            {
                int averageCurrent;
                if (NativeInterop.SystemInfo == null)
                    return 0;
                NativeInterop.SystemInfo.GetBatteryAverageCurrent(out averageCurrent);
                return averageCurrent;
            }
        }

        public static int BatteryAverageInterval
        {
            get
            {
                int averageInterval;
                if (NativeInterop.SystemInfo == null)
                    return 0;
                NativeInterop.SystemInfo.GetBatteryAverageInterval(out averageInterval);
                return averageInterval;
            }
        }

        public static int BatterymAHourConsumed
        {
            get
            {
                int mAHourConsumed;
                if (NativeInterop.SystemInfo == null)
                    return 0;
                NativeInterop.SystemInfo.GetBatterymAHourConsumed(out mAHourConsumed);
                return mAHourConsumed;
            }
        }

        public static float BatteryTemperature
        {
            get
            {
                int temperature;
                if (NativeInterop.SystemInfo == null)
                    return 0;
                NativeInterop.SystemInfo.GetBatteryTemperature(out temperature);
                // Native code reports the temperature as an int in tenths; dividing by 10.0f gives
                // a float, so 315 becomes 31.5 and -25 becomes -2.5.
                return temperature / 10.0f;
            }
        }

        public static BatteryChemistry BatteryChemistry
        {
            get
            {
                byte chemistry;
                if (NativeInterop.SystemInfo == null)
                    return 0;
                NativeInterop.SystemInfo.GetBatteryChemistry(out chemistry);
                // Like the other enum getters, the byte is cast without checking it against the
                // named members.
                return (BatteryChemistry)chemistry;
            }
        }

        public static string CurrentOperatorName
        {
            get
            {
                string operatorName;
                // Unlike the battery and signal getters, this one checks the status code and
                // returns null on failure.
                if (NativeInterop.SystemInfo == null || NativeInterop.SystemInfo.GetCurrentOperatorName(out operatorName) != ErrorSuccess)
                    return null;
                return operatorName;
            }
        }

        /// <summary>
        /// Raw native int; 0 when SystemInfo is missing.
        /// </summary>
        public static int PhoneSignalStrength
        {
            get
            {
                int signalStrength;
                if (NativeInterop.SystemInfo == null)
                    return 0;
                NativeInterop.SystemInfo.GetPhoneSignalStrength(out signalStrength);
                return signalStrength;
            }
        }

        /// <summary>
        /// The uint from native code is cast to CellularSystem; a combined or unnamed value is kept
        /// numerically by the cast.
        /// </summary>
        public static CellularSystem CellularSystemAvailable
        {
            get
            {
                uint systemAvailable;
                if (NativeInterop.SystemInfo == null)
                    return 0;
                NativeInterop.SystemInfo.GetCellularSystemAvailable(out systemAvailable);
                return (CellularSystem)systemAvailable;
            }
        }

        /// <summary>
        /// Same pattern as CellularSystemAvailable, using GetCellularSystemConnected.
        /// </summary>
        public static CellularSystem CellularSystemConnected
        {
            get
            {
                uint systemConnected;
                if (NativeInterop.SystemInfo == null)
                    return 0;
                NativeInterop.SystemInfo.GetCellularSystemConnected(out systemConnected);
                return (CellularSystem)systemConnected;
            }
        }

        public static byte[] WiFiMacAddress
        {
            get
            {
                // A new six-byte array on every read; when SystemInfo is missing it is returned
                // still filled with zeros.
                byte[] macAddr = new byte[6];
                if (NativeInterop.SystemInfo == null)
                    return macAddr;
                // Pinning stops the garbage collector from moving the array while native code
                // writes through its raw address.
                var pinnedMacAddr = Microsoft.Phone.InteropServices.GCHandle.Alloc(macAddr, System.Runtime.InteropServices.GCHandleType.Pinned);
                try
                {
                    NativeInterop.SystemInfo.GetWiFiMacAddress(pinnedMacAddr.AddrOfPinnedObject());
                }
                finally
                {
                    // Freeing in finally releases the pin even if the native call throws, so the
                    // array does not stay fixed in memory.
                    pinnedMacAddr.Free();
                }
                // The array stays valid as an ordinary managed object after the handle is freed.
                return macAddr;
            }
        }

        public static byte[] BluetoothMacAddress
        {
            get
            {
                byte[] macAddr = new byte[6];
                if (NativeInterop.SystemInfo == null)
                    return macAddr;
                // Same pinned-buffer pattern as WiFiMacAddress; the native side gets only an
                // address, so the six-byte size is the entire buffer it can fill.
                var pinnedMacAddr = Microsoft.Phone.InteropServices.GCHandle.Alloc(macAddr, System.Runtime.InteropServices.GCHandleType.Pinned);
                try
                {
                    NativeInterop.SystemInfo.GetBluetoothMacAddress(pinnedMacAddr.AddrOfPinnedObject());
                }
                finally
                {
                    pinnedMacAddr.Free();
                }
                return macAddr;
            }
        }
    }
}
