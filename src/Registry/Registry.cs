namespace NativeAccess.Registry
{
    /// <summary>
    /// Registry changes through the standard native registry; on LG phones the shared instance is
    /// LGERegistry.
    /// </summary>
    public class Registry
    {
        /// <summary>
        /// Chosen once per process from the manufacturer string, compared exactly with "LGE"; a
        /// later change in the reported manufacturer does not switch the instance.
        /// </summary>
        private static readonly Registry instance = DeviceInfo.Manufacturer == "LGE" ? new LGERegistry() : new Registry();

        /// <summary>
        /// Only this assembly can create or derive a Registry, so callers go through the static
        /// methods and the shared instance.
        /// </summary>
        internal Registry() { }

        public static bool CreateKey(string keyName)
        {
            return instance.RegCreateKey(keyName);
        }

        public static bool DeleteKey(string keyName)
        {
            return instance.RegDeleteKey(keyName);
        }

        public static bool SetDwordValue(string keyName, string valueName, uint value)
        {
            return instance.RegSetDwordValue(keyName, valueName, value);
        }

        public static bool SetStringValue(string keyName, string valueName, string value)
        {
            return instance.RegSetStringValue(keyName, valueName, value);
        }

        public static bool DeleteValue(string keyName, string valueName)
        {
            return instance.RegDeleteValue(keyName, valueName);
        }

        internal virtual bool RegCreateKey(string keyName)
        {
            // The native call returns 0 on success; any other code becomes false, and the code
            // itself is not passed on.
            return NativeInterop.Shell.RegCreateKey(keyName) == 0;
        }

        internal virtual bool RegDeleteKey(string keyName)
        {
            return NativeInterop.Shell.RegDeleteKey(keyName) == 0;
        }

        internal virtual bool RegSetDwordValue(string keyName, string valueName, uint value)
        {
            return NativeInterop.Shell.RegSetDwordValue(keyName, valueName, value) == 0;
        }

        internal virtual bool RegSetStringValue(string keyName, string valueName, string value)
        {
            return NativeInterop.Shell.RegSetStringValue(keyName, valueName, value) == 0;
        }

        internal virtual bool RegDeleteValue(string keyName, string valueName)
        {
            return NativeInterop.Shell.RegDeleteValue(keyName, valueName) == 0;
        }

        /// <summary>
        /// "HKEY_LOCAL_MACHINE\Software" gives "HKLM\Software"; any other root stays as it is.
        /// </summary>
        internal static string GetShortKeyName(string keyName)
        {
            // The root is the text before the first backslash; a name with no backslash is its own
            // root, so "HKEY_USERS" gives "HKU". The match is case-sensitive, so "hkey_users\X"
            // comes back unchanged.
            string root = keyName.Split('\\')[0];
            switch (root)
            {
                case "HKEY_LOCAL_MACHINE":
                    // Substring keeps the leading backslash, so "HKEY_LOCAL_MACHINE\Software"
                    // becomes "HKLM" plus "\Software".
                    return "HKLM" + keyName.Substring(root.Length);
                case "HKEY_CURRENT_USER":
                    return "HKCU" + keyName.Substring(root.Length);
                case "HKEY_CLASSES_ROOT":
                    return "HKCR" + keyName.Substring(root.Length);
                case "HKEY_USERS":
                    return "HKU" + keyName.Substring(root.Length);
            }
            return keyName;
        }
    }
}
