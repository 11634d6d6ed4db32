// Stand-in for the phone's NativeInterop.Shell: events on EventWaitHandle, this machine's
// processes, and the registry and configuration requests, which go to the device log.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Xml;
using CommonInterop;
using Stubs;

namespace NativeInterop
{
    public class Shell
    {
        private const int ERROR_INVALID_HANDLE = 6;
        private const int ERROR_INVALID_DATA = 13;
        private const int ERROR_INVALID_PARAMETER = 87;
        private const int ERROR_NO_MORE_FILES = 18;
        private const int EVENT_RESET = 2;
        private const int EVENT_SET = 3;
        private const int WAIT_OBJECT_0 = 0;
        private const int WAIT_TIMEOUT = 258;
        private const int WAIT_FAILED = -1;

        private static readonly string[] RegistryRoots = { "HKEY_LOCAL_MACHINE", "HKLM", "HKEY_CURRENT_USER", "HKCU", "HKEY_CLASSES_ROOT", "HKCR", "HKEY_USERS", "HKU" };

        // Each handle names an event and the name it was made under; names are in-process.
        private readonly Dictionary<IntPtr, Tuple<string, EventWaitHandle>> events = new Dictionary<IntPtr, Tuple<string, EventWaitHandle>>();
        private readonly Dictionary<IntPtr, List<ProcessEntry32>> snapshots = new Dictionary<IntPtr, List<ProcessEntry32>>();
        private readonly Dictionary<IntPtr, int> snapshotPositions = new Dictionary<IntPtr, int>();
        private int lastHandle;

        /// <summary>
        /// A name already in use opens that event.
        /// </summary>
        public int CreateEvent(bool manualReset, bool initialState, string name, out IntPtr handle)
        {
            lock (this.events)
            {
                EventWaitHandle wait = this.FindEvent(name);
                if (wait == null)
                {
                    wait = new EventWaitHandle(initialState, manualReset ? EventResetMode.ManualReset : EventResetMode.AutoReset);
                }
                handle = this.AddEvent(name, wait);
            }
            return 0;
        }

        public int OpenEvent(string name, out IntPtr handle)
        {
            lock (this.events)
            {
                EventWaitHandle wait = this.FindEvent(name);
                handle = IntPtr.Zero;
                if (wait == null)
                {
                    return ERROR_INVALID_HANDLE;
                }
                handle = this.AddEvent(name, wait);
            }
            return 0;
        }

        public int EventModify(IntPtr handle, int function)
        {
            EventWaitHandle wait = this.GetEvent(handle);
            if (wait == null)
            {
                return ERROR_INVALID_HANDLE;
            }
            if (function == EVENT_SET)
            {
                wait.Set();
            }
            else if (function == EVENT_RESET)
            {
                wait.Reset();
            }
            else
            {
                return ERROR_INVALID_PARAMETER;
            }
            return 0;
        }

        public int WaitForSingleObject(IntPtr handle, int timeout, out int status)
        {
            EventWaitHandle wait = this.GetEvent(handle);
            if (wait == null)
            {
                status = WAIT_FAILED;
                return ERROR_INVALID_HANDLE;
            }
            status = wait.WaitOne(timeout) ? WAIT_OBJECT_0 : WAIT_TIMEOUT;
            return 0;
        }

        /// <summary>
        /// The event, and with it its name, goes once its last handle is closed.
        /// </summary>
        public int CloseHandle(IntPtr handle)
        {
            lock (this.events)
            {
                EventWaitHandle wait = this.GetEvent(handle);
                if (wait == null)
                {
                    return ERROR_INVALID_HANDLE;
                }
                this.events.Remove(handle);
                foreach (Tuple<string, EventWaitHandle> entry in this.events.Values)
                {
                    if (entry.Item2 == wait)
                    {
                        return 0;
                    }
                }
                wait.Dispose();
            }
            return 0;
        }

        public int CreateProcessSnapshot(out IntPtr snapshot)
        {
            List<ProcessEntry32> entries = new List<ProcessEntry32>();
            foreach (Process process in Process.GetProcesses())
            {
                try
                {
                    ProcessEntry32 entry = new ProcessEntry32();
                    entry.th32ProcessID = process.Id;
                    entry.szExeFile = process.ProcessName;
                    entry.cntUsage = 1;
                    entry.cntThreads = process.Threads.Count;
                    entry.pcPriClassBase = process.BasePriority;
                    entries.Add(entry);
                }
                catch (InvalidOperationException)
                {
                    // The process ended while the snapshot was taken.
                }
            }
            lock (this.snapshots)
            {
                snapshot = this.NewHandle();
                this.snapshots.Add(snapshot, entries);
            }
            return 0;
        }

        public int GetFirstProcessEntry(IntPtr snapshot, out ProcessEntry32 entry)
        {
            return this.GetProcessEntry(snapshot, true, out entry);
        }

        public int GetNextProcessEntry(IntPtr snapshot, out ProcessEntry32 entry)
        {
            return this.GetProcessEntry(snapshot, false, out entry);
        }

        public int CloseProcessSnapshot(IntPtr snapshot)
        {
            lock (this.snapshots)
            {
                this.snapshotPositions.Remove(snapshot);
                return this.snapshots.Remove(snapshot) ? 0 : ERROR_INVALID_HANDLE;
            }
        }

        public int CreateProcess(string path, string arguments, out int processID)
        {
            processID = 0;
            try
            {
                using (Process process = Process.Start(new ProcessStartInfo(path, arguments)))
                {
                    processID = process.Id;
                }
            }
            catch (Win32Exception e)
            {
                return e.NativeErrorCode;
            }
            DeviceProfile.Log("CreateProcess", path, arguments, processID);
            return 0;
        }

        public int RegCreateKey(string keyName)
        {
            return RegistryRequest("RegCreateKey", keyName);
        }

        public int RegDeleteKey(string keyName)
        {
            return RegistryRequest("RegDeleteKey", keyName);
        }

        public int RegSetDwordValue(string keyName, string valueName, uint value)
        {
            return RegistryRequest("RegSetDwordValue", keyName, valueName, value);
        }

        public int RegSetStringValue(string keyName, string valueName, string value)
        {
            return RegistryRequest("RegSetStringValue", keyName, valueName, value);
        }

        public int RegDeleteValue(string keyName, string valueName)
        {
            return RegistryRequest("RegDeleteValue", keyName, valueName);
        }

        public int ProcessConfigXML(string xml)
        {
            try
            {
                new XmlDocument().LoadXml(xml);
            }
            catch (XmlException)
            {
                return ERROR_INVALID_DATA;
            }
            DeviceProfile.Log("ProcessConfigXML", xml);
            return 0;
        }

        /// <summary>
        /// The key name comes first; its root must be a registry root, long or short.
        /// </summary>
        private static int RegistryRequest(string call, params object[] arguments)
        {
            string keyName = (string)arguments[0];
            if (Array.IndexOf(RegistryRoots, keyName.Split('\\')[0]) < 0)
            {
                return ERROR_INVALID_PARAMETER;
            }
            DeviceProfile.Log(call, arguments);
            return 0;
        }

        private IntPtr NewHandle()
        {
            return new IntPtr(Interlocked.Increment(ref this.lastHandle));
        }

        private IntPtr AddEvent(string name, EventWaitHandle wait)
        {
            IntPtr handle = this.NewHandle();
            this.events.Add(handle, Tuple.Create(name, wait));
            return handle;
        }

        private EventWaitHandle FindEvent(string name)
        {
            foreach (Tuple<string, EventWaitHandle> entry in this.events.Values)
            {
                if (name != null && entry.Item1 == name)
                {
                    return entry.Item2;
                }
            }
            return null;
        }

        private EventWaitHandle GetEvent(IntPtr handle)
        {
            lock (this.events)
            {
                Tuple<string, EventWaitHandle> entry;
                return this.events.TryGetValue(handle, out entry) ? entry.Item2 : null;
            }
        }

        private int GetProcessEntry(IntPtr snapshot, bool first, out ProcessEntry32 entry)
        {
            lock (this.snapshots)
            {
                List<ProcessEntry32> entries = this.snapshots[snapshot];
                int position = first ? 0 : this.snapshotPositions[snapshot] + 1;
                this.snapshotPositions[snapshot] = position;
                entry = position < entries.Count ? entries[position] : new ProcessEntry32();
                return position < entries.Count ? 0 : ERROR_NO_MORE_FILES;
            }
        }
    }
}
