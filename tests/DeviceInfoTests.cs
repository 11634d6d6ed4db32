using Xunit;

namespace NativeAccess.Tests
{
    /// <summary>
    /// Each test loads a Device profile first, so no value is carried over between tests.
    /// </summary>
    public class DeviceInfoTests
    {
        [Fact]
        public void ReadsThePhoneFromTheNativeLayer()
        {
            // Profile values are native strings. The asserts fix the conversions: 253 reads as
            // 25.3 (253 / 10), 9 and 264 read as flag combinations, and hex strings become one
            // byte per two digits.
            Device.UseProfile("DeviceManufacturer=Contoso", "DeviceModel=C1", "ScreenResolution=720,1280",
                "MemoryInfo=1000,500,4000,3000,50", "BatteryChargeStatus=9", "BatteryTemperature=253",
                "CellularSystemConnected=264", "WiFiMacAddress=00AA11BB22CC", "BluetoothMacAddress=0102030405FF",
                "DeviceExtendedProperties.DeviceUniqueId=0A0B");

            Assert.Equal("Contoso", DeviceInfo.Manufacturer);
            Assert.Equal("C1", DeviceInfo.Model);
            Assert.Equal(720, DeviceInfo.ScreenWidth);
            Assert.Equal(1280, DeviceInfo.ScreenHeight);
            // MemoryInfo lists several numbers. Total comes from the first and load from the last.
            Assert.Equal(1000, DeviceInfo.TotalPhysicalMemory);
            Assert.Equal(50, DeviceInfo.MemoryLoad);
            Assert.Equal(BatteryChargeStatus.High | BatteryChargeStatus.Charging, DeviceInfo.BatteryChargeStatus);
            Assert.Equal(25.3f, DeviceInfo.BatteryTemperature);
            Assert.Equal(CellularSystem.GSM | CellularSystem.UMTS, DeviceInfo.CellularSystemConnected);
            Assert.Equal(new byte[] { 0x00, 0xAA, 0x11, 0xBB, 0x22, 0xCC }, DeviceInfo.WiFiMacAddress);
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 0xFF }, DeviceInfo.BluetoothMacAddress);
            Assert.Equal(new byte[] { 0x0A, 0x0B }, DeviceInfo.UniqueID);
            // No profile entry sets the application figures, so only a positive value is checked.
            Assert.True(DeviceInfo.ApplicationCurrentMemoryUsage > 0);
            Assert.True(DeviceInfo.ApplicationPeakMemoryUsage > 0);
        }

        [Fact]
        public void AnEmptyNativeValueFallsBackToTheExtendedProperty()
        {
            // An empty native string counts as absent for Manufacturer and Name, which then read
            // the extended property.
            Device.UseProfile("DeviceManufacturer=", "DeviceName=", "DeviceModel=",
                "DeviceExtendedProperties.DeviceManufacturer=Fabrikam", "DeviceExtendedProperties.DeviceName=F1");

            Assert.Equal("Fabrikam", DeviceInfo.Manufacturer);
            Assert.Equal("F1", DeviceInfo.Name);
            // Native-only strings keep the empty value.
            Assert.Equal("", DeviceInfo.Model);
        }

        [Fact]
        public void AbsentValuesGiveNullOneOrZero()
        {
            // With no profile entries, strings read null and numbers read zero, except
            // ChassisType, which reads 1.
            Device.UseProfile();

            Assert.Null(DeviceInfo.Manufacturer);
            Assert.Null(DeviceInfo.Model);
            Assert.Null(DeviceInfo.OEMName);
            Assert.Null(DeviceInfo.CurrentOperatorName);
            Assert.Equal(1, DeviceInfo.ChassisType);
            Assert.Equal(0, DeviceInfo.ProcessorVersion);
            Assert.Equal(0, DeviceInfo.TotalPhysicalMemory);
        }

        [Fact]
        public void TotalPhysicalMemoryFallsBackToTheExtendedProperty()
        {
            // Only the total has an extended-property fallback. Available memory stays 0.
            Device.UseProfile("DeviceExtendedProperties.DeviceTotalMemory=536870912");

            Assert.Equal(536870912, DeviceInfo.TotalPhysicalMemory);
            Assert.Equal(0, DeviceInfo.AvailablePhysicalMemory);
        }
    }
}
