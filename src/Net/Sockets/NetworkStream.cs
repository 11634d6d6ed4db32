using System;
using System.IO;
using System.Net.Sockets;

namespace NativeAccess.Net.Sockets
{
	/// <summary>
	/// Represents the exceptions that can occur using the Sockets API
	/// </summary>
	public class SocketException : System.Exception {
		/// <summary>
		/// Initializes a new instance of the <see cref="SocketException" /> class with a specified error code.
		/// </summary>
		/// <param name="err">The error code that indicates the error that occurred.</param>
		public SocketException(SocketError err) : base(err.ToString()) { }
	}

	/// <summary>
	/// Provides the underlying stream of data for network access.
	/// </summary>
	public class NetworkStream : Stream {
		/// <summary>
		/// Protected so that subclasses can reach the socket directly.
		/// </summary>
		protected Socket Socket;
		private bool ownsSocket;
		private FileAccess access;

		/// <summary>
		/// Initializes a new instance of the <see cref="NetworkStream" /> class with the specified <see cref="Socket" />.
		/// </summary>
		/// <param name="socket">The <see cref="Socket" /> that the <see cref="NetworkStream" /> will use.</param>
		public NetworkStream(Socket socket) {
			// This constructor leaves ownsSocket false and access at the FileAccess default of 0.
			Socket = socket;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NetworkStream" /> class with the specified <see cref="Socket" /> value to "own".
		/// </summary>
		/// <param name="socket">The <see cref="Socket" /> that the <see cref="NetworkStream" /> will use.</param>
		/// <param name="ownsSocket"><c>true</c> to indicate that the <see cref="NetworkStream" /> will close the
		/// <see cref="Socket" />; otherwise <c>false</c></param>
		public NetworkStream(Socket socket, bool ownsSocket) {
			Socket = socket;
			this.ownsSocket = ownsSocket;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NetworkStream" /> class with the specified <see cref="Socket" /> and <see cref="FileAccess" />.
		/// </summary>
		/// <param name="socket">The <see cref="Socket" /> that the <see cref="NetworkStream" /> will use.</param>
		/// <param name="access">One of the <see cref="FileAccess" /> values.</param>
		public NetworkStream(Socket socket, FileAccess access) {
			Socket = socket;
			this.access = access;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NetworkStream" /> class with the specified <see cref="Socket" />, <see cref="FileAccess" /> value and <see cref="Socket" /> value to "own"
		/// </summary>
		/// <param name="socket">The <see cref="Socket" /> that the <see cref="NetworkStream" /> will use.</param>
		/// <param name="access">One of the <see cref="FileAccess" /> values.</param>
		/// <param name="ownsSocket">
		/// is <c>true</c> if the <see cref="NetworkStream" /> will close the <see cref="Socket" />; 
		/// otherwise <c>false</c></param>
		public NetworkStream(Socket socket, FileAccess access, bool ownsSocket) {
			Socket = socket;
			this.access = access;
			this.ownsSocket = ownsSocket;
		}

		#region Stream implementation

		/// <summary>
		/// Gets a value indicating whether the <see cref="NetworkStream" /> supports reading.
		/// </summary>
		public override bool CanRead {
			get { return access != FileAccess.Write; }
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="NetworkStream" /> supports seeking.
		/// </summary>
		public override bool CanSeek {
			// Because CanSeek is false, callers should not use Length, Position or Seek. Length
			// and Position throw NotImplementedException.
			get { return false; }
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="NetworkStream" /> supports writing.
		/// </summary>
		public override bool CanWrite {
			get { return access != FileAccess.Read; }
		}

		/// <summary>
		/// Flushes cached data to the underlying stream, if any
		/// </summary>
		public override void Flush() {
		}

		/// <summary>
		/// Gets the current length of the stream.
		/// </summary>
		public override long Length {
			get { throw new NotImplementedException(); }
		}

		/// <summary>
		/// Gets the position in the current stream.
		/// </summary>
		public override long Position {
			get {
				throw new NotImplementedException();
			}
			set {
				throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Reads data from the <see cref="NetworkStream" />.
		/// </summary>
		/// <param name="buffer">An array of type byte that is the location in memory to store 
		/// data read from the <see cref="NetworkStream"/>.</param>
		/// <param name="offset">The location in buffer to begin storing the data.</param>
		/// <param name="count">The number of bytes to read from the <see cref="NetworkStream"/>.</param>
		public override int Read(byte[] buffer, int offset, int count) {
			// The count from Socket.Recieve is returned unchanged. Stream readers take a return of
			// 0 as end of stream.
			return Socket.Recieve(buffer, offset, count);
		}

		/// <summary>
		/// Sets the position within the current stream.
		/// </summary>
		/// <param name="offset">A byte offset relative to the origin parameter.</param>
		/// <param name="origin">A value of type SeekOrigin indicating the reference point used to obtain the new position.</param>
		/// <returns>The new position within the network stream.</returns>
		public override long Seek(long offset, SeekOrigin origin) {
			// Returns 0 and moves nothing, in line with CanSeek being false.
			return 0;
		}

		/// <summary>
		/// Sets the length of the current stream.
		/// </summary>
		/// <param name="value">The desired length of the current stream in bytes.</param>
		public override void SetLength(long value) {
		}

		/// <summary>
		/// Writes data to the <see cref="NetworkStream" />.
		/// </summary>
		/// <param name="buffer">An array of type byte that contains the data to write 
		/// to the <see cref="NetworkStream"/>.</param>
		/// <param name="offset">The location in buffer to begin sending the data.</param>
		/// <param name="count">The number of bytes to write to the <see cref="NetworkStream"/>.</param>
		public override void Write(byte[] buffer, int offset, int count) {
			// Writes go straight to Socket.Send with no buffering in this class, which is why
			// Flush has nothing to do.
			Socket.Send(buffer, offset, count);
		}

		/// <summary>
		/// Closes the <see cref="Socket" /> when this <see cref="NetworkStream" /> owns it.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && ownsSocket) {
				Socket.Close();
			}
			base.Dispose(disposing);
		}

		#endregion
	}
}
