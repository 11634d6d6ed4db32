using NativeAccess.Configuration;
using Xunit;

namespace NativeAccess.Tests
{
    /// <summary>
    /// The shared Registry and ConfigurationManager are chosen on the first call, so every test
    /// starts on an LG phone.
    /// </summary>
    public class RegistryTests
    {
        /// <summary>
        /// The prefix every provisioning document sent to LG's driver starts with.
        /// </summary>
        private const string Provisioning = "<wap-provisioningdoc><characteristic type=\"Registry\">";

        public RegistryTests()
        {
            // xUnit builds a new instance for each test, so this profile is in place before every
            // test body.
            Device.UseProfile("DeviceManufacturer=LGE");
        }

        [Fact]
        public void RegistryChangesGoThroughLGsDriver()
        {
            bool created = false;
            bool set = false;
            string log = Device.Log(delegate
            {
                // The quote and angle brackets come out XML-escaped, and HKEY_LOCAL_MACHINE is
                // shortened to HKLM in the document.
                created = Registry.Registry.CreateKey(@"HKEY_LOCAL_MACHINE\Software\A""b<c>");
                set = Registry.Registry.SetDwordValue(@"HKEY_LOCAL_MACHINE\Software\A", "Count", 5);
            });

            Assert.True(created);
            Assert.True(set);
            Assert.Contains("device: ChangeConfigXML " + Provisioning + "<characteristic type=\"HKLM\\Software\\A&quot;b&lt;c&gt;\"><parm name=\"Default\" value=\"\" datatype=\"null\" /></characteristic></characteristic></wap-provisioningdoc>", log);
            // A value under a full root goes to the driver as a root number and the subkey without
            // its root. HKEY_LOCAL_MACHINE is 2, and HKEY_CURRENT_USER is 1.
            Assert.Contains("device: RegSetValueDWORD 2 Software\\A Count 5", log);
        }

        [Fact]
        public void ProvisioningXmlTakesTheShortRootAndEncodesNames()
        {
            string log = Device.Log(delegate
            {
                Registry.Registry.DeleteKey(@"HKEY_CURRENT_USER\A");
                Registry.Registry.DeleteKey(@"HKEY_CLASSES_ROOT\A");
                Registry.Registry.DeleteKey(@"HKEY_USERS\A");
                // A root name is only replaced at the start of the path. Here the path is kept as
                // it stands.
                Registry.Registry.DeleteKey(@"Other\HKEY_USERS");
                // Value names are escaped the same way as key names.
                Registry.Registry.DeleteValue(@"HKLM\A", "x\"<y>");
            });

            Assert.Contains(Provisioning + "<nocharacteristic type=\"HKCU\\A\" /></characteristic>", log);
            Assert.Contains(Provisioning + "<nocharacteristic type=\"HKCR\\A\" /></characteristic>", log);
            Assert.Contains(Provisioning + "<nocharacteristic type=\"HKU\\A\" /></characteristic>", log);
            Assert.Contains(Provisioning + "<nocharacteristic type=\"Other\\HKEY_USERS\" /></characteristic>", log);
            Assert.Contains(Provisioning + "<characteristic type=\"HKLM\\A\"><noparm name=\"x&quot;&lt;y&gt;\" /></characteristic></characteristic>", log);
        }

        [Fact]
        public void ValuesReachLGsDriverOnlyUnderTheTwoFullRoots()
        {
            bool noRoot = true;
            string log = Device.Log(delegate
            {
                Registry.Registry.SetStringValue(@"HKEY_LOCAL_MACHINE\S\T", "Name", "v");
                Registry.Registry.SetStringValue(@"HKEY_CURRENT_USER\S", "Name", "v");
                Registry.Registry.SetDwordValue(@"HKEY_CURRENT_USER\S", "Count", 1);
                // A short root is not passed to the driver's value calls. It goes to the standard
                // call with the path unchanged.
                Registry.Registry.SetDwordValue(@"HKCR\S", "Count", 1);
                // A path with an empty root sets nothing and reports false.
                noRoot = Registry.Registry.SetDwordValue(@"\S", "Count", 1);
            });

            Assert.Contains("device: RegSetValueSZ 2 S\\T Name v", log);
            Assert.Contains("device: RegSetValueSZ 1 S Name v", log);
            Assert.Contains("device: RegSetValueDWORD 1 S Count 1", log);
            Assert.Contains("device: RegSetDwordValue HKCR\\S Count 1", log);
            Assert.False(noRoot);
        }

        [Fact]
        public void WithoutLGsDriverChangesFallBackToTheStandardRegistry()
        {
            // Both shared instances are chosen on this LG phone before its driver goes.
            Registry.Registry.DeleteValue(@"HKLM\A", "x");
            ConfigurationManager.ProcessConfiguration("<wap-provisioningdoc />");
            // The shared instances were chosen as LG ones, so the log below shows each call
            // falling through to the standard functions.
            Device.UseProfile("DeviceManufacturer=Contoso");
            bool created = false;
            bool set = false;
            bool processed = false;
            string log = Device.Log(delegate
            {
                created = Registry.Registry.CreateKey(@"HKEY_LOCAL_MACHINE\A");
                set = Registry.Registry.SetDwordValue(@"HKEY_LOCAL_MACHINE\A", "Count", 1);
                processed = ConfigurationManager.ProcessConfiguration("<wap-provisioningdoc />");
            });

            Assert.True(created);
            Assert.True(set);
            Assert.True(processed);
            // The whole log is compared, so no driver call may appear. Carriage returns are
            // removed so the line endings do not matter.
            Assert.Equal("device: RegCreateKey HKEY_LOCAL_MACHINE\\A\ndevice: RegSetDwordValue HKEY_LOCAL_MACHINE\\A Count 1\ndevice: ProcessConfigXML <wap-provisioningdoc />\n", log.Replace("\r", ""));
            // A path with no root cannot create a key.
            Assert.False(Registry.Registry.CreateKey("NoRoot"));
        }

        [Fact]
        public void AValueLGsDriverRefusesGoesToTheStandardRegistry()
        {
            // LGERegistryError makes the driver refuse. Both values then go to the standard
            // functions with the full path as given.
            Device.UseProfile("DeviceManufacturer=LGE", "LGERegistryError=5");
            string log = Device.Log(delegate
            {
                Registry.Registry.SetDwordValue(@"HKEY_LOCAL_MACHINE\A", "Count", 1);
                Registry.Registry.SetStringValue(@"HKEY_CURRENT_USER\A", "Name", "v");
            });

            Assert.Equal("device: RegSetDwordValue HKEY_LOCAL_MACHINE\\A Count 1\ndevice: RegSetStringValue HKEY_CURRENT_USER\\A Name v\n", log.Replace("\r", ""));
        }

        [Fact]
        public void ConfigurationXmlGoesThroughLGsDriver()
        {
            bool processed = false;
            string log = Device.Log(delegate { processed = ConfigurationManager.ProcessConfiguration("<wap-provisioningdoc />"); });

            Assert.True(processed);
            Assert.Equal("device: ChangeConfigXML <wap-provisioningdoc />", log.Trim());
            // Malformed XML is reported as false rather than thrown.
            Assert.False(ConfigurationManager.ProcessConfiguration("<not xml"));
        }
    }
}
