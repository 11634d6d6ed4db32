/*
 * Routes registry changes through LGEInterop first and falls back to the base Registry. Key
 * creation, key deletion and value deletion build a wap-provisioningdoc XML document from the
 * short key name given by Registry.GetShortKeyName and submit it through MfgTest.ChangeConfigXML.
 * DWORD and string values go to SystemInfo.RegSetValueDWORD or RegSetValueSZ, with a root code
 * chosen from the key's first path segment. Only keys whose first segment is exactly
 * HKEY_LOCAL_MACHINE or HKEY_CURRENT_USER can take that native value path.
 */
using System;
using System.Globalization;
using System.Web;

namespace NativeAccess.Registry
{
    /// <summary>
    /// Each operation first goes through the device maker's native interface. If that throws for
    /// any reason, or a value set reports failure, the same operation is repeated through the base
    /// Registry.
    /// </summary>
    public class LGERegistry : Registry
    {
        internal LGERegistry() { }

        /// <summary>
        /// Creates the key by provisioning it with a null-typed Default parm; HtmlEncode escapes
        /// quotes, angle brackets and ampersands so the name cannot break the attribute.
        /// </summary>
        internal override bool RegCreateKey(string keyName)
        {
            try
            {
                // <wap-provisioningdoc>
                //   <characteristic type="Registry">
                //     <characteristic type="RootKey\Path\To\NewKey">
                //       <parm name="Default" value="" datatype="null" />
                //     </characteristic>
                //   </characteristic>
                // </wap-provisioningdoc>

                string xml = String.Format(CultureInfo.InvariantCulture,
                    "<wap-provisioningdoc><characteristic type=\"Registry\">" +
                    "<characteristic type=\"{0}\">" +
                    "<parm name=\"Default\" value=\"\" datatype=\"null\" />" +
                    "</characteristic></characteristic></wap-provisioningdoc>",
                    HttpUtility.HtmlEncode(Registry.GetShortKeyName(keyName)));

                // Returning without an exception counts as success, since ChangeConfigXML reports
                // nothing back here.
                LGEInterop.MfgTest.ChangeConfigXML(xml);
                return true;
            }
            catch (Exception)
            {
                return base.RegCreateKey(keyName);
            }
        }

        /// <summary>
        /// Deletes the key with a nocharacteristic element naming its short path.
        /// </summary>
        internal override bool RegDeleteKey(string keyName)
        {
            try
            {
                // <wap-provisioningdoc>
                //   <characteristic type="Registry">
                //     <nocharacteristic type="RootKey\Path\To\Key" />
                //   </characteristic>
                // </wap-provisioningdoc>

                string xml = String.Format(CultureInfo.InvariantCulture,
                    "<wap-provisioningdoc><characteristic type=\"Registry\">" +
                    "<nocharacteristic type=\"{0}\" />" +
                    "</characteristic></wap-provisioningdoc>",
                    HttpUtility.HtmlEncode(Registry.GetShortKeyName(keyName)));

                LGEInterop.MfgTest.ChangeConfigXML(xml);
                return true;
            }
            catch (Exception)
            {
                return base.RegDeleteKey(keyName);
            }
        }

        internal override bool RegSetDwordValue(string keyName, string valueName, uint value)
        {
            try
            {
                // The root is the text before the first backslash; for example
                // HKEY_LOCAL_MACHINE\Software\X gives root HKEY_LOCAL_MACHINE and subkey
                // Software\X.
                int index = keyName.IndexOf('\\');
                // A key with no backslash (index -1) or a leading one (index 0) skips the native
                // call and goes to the base implementation.
                if (index > 0)
                {
                    string root = keyName.Substring(0, index);
                    string subkeyName = keyName.Substring(index + 1);
                    int retVal;
                    // The comparison is case-sensitive and exact, so abbreviations or lowercase
                    // roots also go to the base implementation.
                    if (root == "HKEY_LOCAL_MACHINE")
                    {
                        int hkey = 2;
                        LGEInterop.SystemInfo.RegSetValueDWORD(out hkey, subkeyName, valueName, out value, out retVal);
                        // Only a zero retVal counts as success; any other value falls through to
                        // the base call below.
                        if (retVal == 0)
                            return true;
                    }
                    else if (root == "HKEY_CURRENT_USER")
                    {
                        int hkey = 1;
                        LGEInterop.SystemInfo.RegSetValueDWORD(out hkey, subkeyName, valueName, out value, out retVal);
                        if (retVal == 0)
                            return true;
                    }
                }
                return base.RegSetDwordValue(keyName, valueName, value);
            }
            catch (Exception)
            {
                return base.RegSetDwordValue(keyName, valueName, value);
            }
        }

        /// <summary>
        /// Same root parsing and fallback rules as RegSetDwordValue, using RegSetValueSZ for the
        /// string.
        /// </summary>
        internal override bool RegSetStringValue(string keyName, string valueName, string value)
        {
            try
            {
                int index = keyName.IndexOf('\\');
                if (index > 0)
                {
                    string root = keyName.Substring(0, index);
                    string subkeyName = keyName.Substring(index + 1);
                    int retVal;
                    if (root == "HKEY_LOCAL_MACHINE")
                    {
                        int hkey = 2;
                        LGEInterop.SystemInfo.RegSetValueSZ(out hkey, subkeyName, valueName, value, out retVal);
                        if (retVal == 0)
                            return true;
                    }
                    else if (root == "HKEY_CURRENT_USER")
                    {
                        int hkey = 1;
                        LGEInterop.SystemInfo.RegSetValueSZ(out hkey, subkeyName, valueName, value, out retVal);
                        if (retVal == 0)
                            return true;
                    }
                }
                return base.RegSetStringValue(keyName, valueName, value); 
            }
            catch (Exception)
            {
                return base.RegSetStringValue(keyName, valueName, value); 
            }
        }

        /// <summary>
        /// Removes the value through a noparm element; both the key name and the value name are
        /// HTML-encoded before insertion.
        /// </summary>
        internal override bool RegDeleteValue(string keyName, string valueName)
        {
            try
            {
                // <wap-provisioningdoc>
                // <characteristic type="Registry">
                //   <characteristic type="RootKey\Path\To\Key">
                //     <noparm name="ValueName" />
                //   </characteristic>
                // </characteristic>
                // </wap-provisioningdoc>

                string xml = String.Format(CultureInfo.InvariantCulture,
                    "<wap-provisioningdoc><characteristic type=\"Registry\">" +
                    "<characteristic type=\"{0}\"><noparm name=\"{1}\" /></characteristic>" +
                    "</characteristic></wap-provisioningdoc>",
                    HttpUtility.HtmlEncode(Registry.GetShortKeyName(keyName)),
                    HttpUtility.HtmlEncode(valueName));

                LGEInterop.MfgTest.ChangeConfigXML(xml);
                return true;
            }
            catch (Exception)
            {
                // Any failure while building or submitting the XML repeats the deletion through
                // the base Registry.
                return base.RegDeleteValue(keyName, valueName);
            }
        }
    }
}
