using System.Net;
using System.Net.Sockets;

namespace NativeAccess.Net.Sockets
{
	/// <summary>
	/// A connected TCP stream socket. Failures throw <see cref="SocketException" /> with the system's error.
	/// </summary>
	public class Socket {
		private System.Net.Sockets.Socket socket;

		/// <summary>
		/// Connects to the given address and port.
		/// </summary>
		public Socket(IPAddress address, int port) {
			socket = new System.Net.Sockets.Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
			try {
				socket.Connect(address, port);
			}
			catch (System.Net.Sockets.SocketException e) {
				socket.Close();
				throw new SocketException(e.SocketErrorCode);
			}
		}

		/// <summary>
		/// Receives up to count bytes; 0 at end of stream.
		/// </summary>
		public int Recieve(byte[] buffer, int offset, int count) {
			try {
				return socket.Receive(buffer, offset, count, SocketFlags.None);
			}
			catch (System.Net.Sockets.SocketException e) {
				throw new SocketException(e.SocketErrorCode);
			}
		}

		/// <summary>
		/// Sends all count bytes.
		/// </summary>
		public int Send(byte[] buffer, int offset, int count) {
			try {
				return socket.Send(buffer, offset, count, SocketFlags.None);
			}
			catch (System.Net.Sockets.SocketException e) {
				throw new SocketException(e.SocketErrorCode);
			}
		}

		/// <summary>
		/// Closes the connection.
		/// </summary>
		public void Close() {
			socket.Close();
		}
	}
}
