using System;
using System.IO;
using Xunit;

// The device profile and the device log are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NativeAccess.Tests
{
    /// <summary>
    /// Sets the device profile the tests run on and reads the device log.
    /// </summary>
    internal static class Device
    {
        private static readonly string ProfilePath = Path.GetTempFileName();

        internal static void UseProfile(params string[] lines)
        {
            File.WriteAllLines(ProfilePath, lines);
            Environment.SetEnvironmentVariable("NATIVEACCESS_DEVICE", ProfilePath);
        }

        /// <summary>
        /// Runs the action and returns what it wrote on the device log.
        /// </summary>
        internal static string Log(Action action)
        {
            TextWriter error = Console.Error;
            StringWriter log = new StringWriter();
            Console.SetError(log);
            try
            {
                action();
            }
            finally
            {
                Console.SetError(error);
            }
            return log.ToString();
        }
    }
}
