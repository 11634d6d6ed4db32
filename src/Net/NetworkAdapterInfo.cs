/*
 * Holds a network adapter's IP address, description and friendly name as settable properties, and
 * uses the friendly name as its text form.
 */
using System.Net;

namespace NativeAccess.Net
{
    public class NetworkAdapterInfo
    {
        public IPAddress IPAddress
        {
            get;
            set;
        }

        public string Description
        {
            get;
            set;
        }

        public string FriendlyName
        {
            get;
            set;
        }

        public override string ToString()
        {
            return FriendlyName;
        }
    }
}
