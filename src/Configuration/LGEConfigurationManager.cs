/*
 * Applies configuration XML through LGEInterop.MfgTest.ChangeConfigXML, and if that call throws
 * any exception, passes the same XML to the base ConfigurationManager processing instead.
 */
using System;

namespace NativeAccess.Configuration
{
    public class LGEConfigurationManager : ConfigurationManager
    {
        internal LGEConfigurationManager() { }

        protected override bool CMProcessConfiguration(string xml)
        {
            try
            {
                LGEInterop.MfgTest.ChangeConfigXML(xml);
                return true;
            }
            catch (Exception) 
            {
                // Don't have LG RIL, make registry changes the slow way
                return base.CMProcessConfiguration(xml);
            }
        }
    }
}
