using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CommonInterop;
using NativeAccess;
using NativeAccess.Configuration;
using NativeAccess.TaskModel;

namespace Example
{
    /// <summary>
    /// Uses each part of the library once on the device profile and prints what comes back.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            Console.WriteLine("device info: " + DeviceInfo.Manufacturer + " " + DeviceInfo.Model + ", screen " + DeviceInfo.ScreenWidth + "x" + DeviceInfo.ScreenHeight + ", battery " + DeviceInfo.BatteryChargeStatus + ", WiFi " + BitConverter.ToString(DeviceInfo.WiFiMacAddress));

            // Being manual-reset, the event stays set after Set, so the wait that follows does not
            // have to sit out its 1000 ms timeout.
            using (Event ready = new Event(EventType.ManualReset, "ready"))
            {
                ready.Set();
                Console.WriteLine("event " + ready + " set and waited on: " + ready.Wait(1000));
            }

            Console.WriteLine("processes: " + ProcessEntry.GetProcesses().Length);
            // The path is a program on the host machine, run with an empty argument string.
            Console.WriteLine("started process: " + ProcessEntry.Start("/bin/true", "").ProcessID);

            NativeAccess.Task.Complete(0);
            Console.WriteLine("task completed");

            PropertyBag bag = new PropertyBag();
            bag.CreateProperty("greeting").StringValue = "hello";
            Console.WriteLine("property bag read back: " + new PropertyBag(bag.Serialize()).GetProperty("greeting").StringValue);

            Console.WriteLine("registry value set: " + NativeAccess.Registry.Registry.SetDwordValue(@"HKEY_LOCAL_MACHINE\Software\Example", "Count", 1));
            // The smallest well-formed provisioning document: an empty root element.
            Console.WriteLine("configuration processed: " + ConfigurationManager.ProcessConfiguration("<wap-provisioningdoc />"));

            NativeAccess.FileSystem.Directory directory = new NativeAccess.FileSystem.Directory(Environment.CurrentDirectory);
            Console.WriteLine("directory " + directory.Name + ": " + directory.Attributes);

            // Port 0 lets the system pick a free port, which the socket below reads back from
            // LocalEndpoint once Start has run.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Accepts a single client, reads once into a 16-byte buffer and echoes back the bytes
            // it got; a second connection would never be accepted.
            Thread echo = new Thread(delegate()
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    byte[] received = new byte[16];
                    int count = client.GetStream().Read(received, 0, received.Length);
                    client.GetStream().Write(received, 0, count);
                }
            });
            echo.Start();
            NativeAccess.Net.Sockets.Socket socket = new NativeAccess.Net.Sockets.Socket(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
            using (NativeAccess.Net.Sockets.NetworkStream stream = new NativeAccess.Net.Sockets.NetworkStream(socket, true))
            {
                byte[] ping = Encoding.ASCII.GetBytes("ping");
                stream.Write(ping, 0, ping.Length);
                byte[] reply = new byte[16];
                Console.WriteLine("network stream echoed: " + Encoding.ASCII.GetString(reply, 0, stream.Read(reply, 0, reply.Length)));
            }
            // The listener is stopped only after the echo thread ends, so its pending accept is
            // not cut short.
            echo.Join();
            listener.Stop();
        }
    }
}
