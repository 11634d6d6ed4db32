using System.Net;
using System.Net.Sockets;
using System.Text;
using Xunit;

namespace NativeAccess.Tests
{
    public class NetworkStreamTests
    {
        [Fact]
        public void BytesGoBothWaysOverAConnectedSocket()
        {
            TcpListener listener = Listen();
            // The listener queues the connection, so Connect returns before Accept is called.
            using (Net.Sockets.NetworkStream stream = new Net.Sockets.NetworkStream(Connect(listener)))
            using (TcpClient peer = Accept(listener))
            {
                stream.Write(Encoding.ASCII.GetBytes("ping"), 0, 4);
                byte[] received = new byte[4];
                Assert.Equal(4, peer.GetStream().Read(received, 0, 4));
                Assert.Equal("ping", Encoding.ASCII.GetString(received));

                peer.GetStream().Write(Encoding.ASCII.GetBytes("pong"), 0, 4);
                Assert.Equal(4, stream.Read(received, 0, 4));
                Assert.Equal("pong", Encoding.ASCII.GetString(received));

                // After the peer stops sending, Read returns 0 as end of stream.
                peer.Client.Shutdown(SocketShutdown.Send);
                Assert.Equal(0, stream.Read(received, 0, 4));
            }
            listener.Stop();
        }

        [Fact]
        public void DisposingClosesTheSocketOnlyWhenTheStreamOwnsIt()
        {
            TcpListener listener = Listen();
            Net.Sockets.Socket kept = Connect(listener);
            Net.Sockets.Socket owned = Connect(listener);
            using (TcpClient keptPeer = Accept(listener))
            using (TcpClient ownedPeer = Accept(listener))
            {
                // The stream that does not own its socket leaves it open. The one that owns it
                // closes it, and that peer then reads 0.
                new Net.Sockets.NetworkStream(kept, false).Dispose();
                new Net.Sockets.NetworkStream(owned, true).Dispose();

                Assert.Equal(0, ownedPeer.GetStream().Read(new byte[1], 0, 1));
                kept.Send(new byte[] { 7 }, 0, 1);
                Assert.Equal(7, keptPeer.GetStream().ReadByte());
            }
            // This socket is closed by hand because its stream did not own it.
            kept.Close();
            listener.Stop();
        }

        [Fact]
        public void AClosedPortRefusesTheConnection()
        {
            TcpListener listener = Listen();
            listener.Stop();

            // The stopped listener's port has nothing listening, so the connect fails.
            Net.Sockets.SocketException refused = Assert.Throws<Net.Sockets.SocketException>(delegate { Connect(listener); });

            // The message is the socket error name.
            Assert.Equal("ConnectionRefused", refused.Message);
        }

        private static TcpListener Listen()
        {
            // Port 0 lets the system choose a free port. Connect reads the chosen one back from
            // LocalEndpoint.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            return listener;
        }

        /// <summary>
        /// The peer's reads time out, so a broken stream fails the test rather than hanging it.
        /// </summary>
        private static TcpClient Accept(TcpListener listener)
        {
            TcpClient peer = listener.AcceptTcpClient();
            peer.ReceiveTimeout = 5000;
            return peer;
        }

        private static Net.Sockets.Socket Connect(TcpListener listener)
        {
            return new Net.Sockets.Socket(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
        }
    }
}
