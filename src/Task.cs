/*
 * Completes a task through EMClient, reporting a result code for HostInfo's last instance id.
 */
using NativeInterop;

namespace NativeAccess
{
    public class Task
    {
        public static void Complete()
        {
            // Defaults the reported result to 0.
            Complete(0);
        }

        public static void Complete(int result)
        {
            EMClient.Initialize();
            EMClient.CompleteTask((new HostInfo()).LastInstanceId, result);
            EMClient.Deinitialize();
        }
    }
}
