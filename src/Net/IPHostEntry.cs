using System.Net;

namespace NativeAccess.Net
{
	/// <summary>
	/// Contains information about a host
	/// </summary>
	public class IPHostEntry
    {
		/// <summary>
		/// Gets or sets a list of IP addresses that are associated with a host.
		/// </summary>
		public IPAddress[] AddressList { get; set; }
		/// <summary>
		/// Get or set the DNS name of the host
		/// </summary>
		public string HostName { get; set; }
    }
}
