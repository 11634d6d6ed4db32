/*
 * Represents a process as a record of counts, priority, base address and access key copied from
 * native process entries, or as just an ID after launching a program. GetProcesses walks a native
 * process snapshot from its first entry through each next one, wrapping every entry in an
 * instance, and closes the snapshot afterwards. Start launches a program and wraps the ID it gets
 * back. Name and Path are filled lazily on first read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CommonInterop;

namespace NativeAccess
{
    public class ProcessEntry
    {
        int processID;
        string name;
        string path;
        int usageCount;
        int threadCount;
        int basePriority;
        IntPtr baseAddress;
        int accessKey;

        /// <summary>
        /// Used by Start, where only the ID is known; every other field stays at its zero or null
        /// default, so Name is later worked out from Path.
        /// </summary>
        public ProcessEntry(int processID)
        {
            this.processID = processID;
            name = null;
            path = null;
            usageCount = 0;
            threadCount = 0;
            basePriority = 0;
            baseAddress = IntPtr.Zero;
            accessKey = 0;
        }

        /// <summary>
        /// Copies the native entry field by field; path stays null because the entry supplies only
        /// the executable name.
        /// </summary>
        ProcessEntry(ProcessEntry32 processEntry)
        {
            processID = processEntry.th32ProcessID;
            name = processEntry.szExeFile;
            path = null;
            usageCount = processEntry.cntUsage;
            threadCount = processEntry.cntThreads;
            basePriority = processEntry.pcPriClassBase;
            baseAddress = processEntry.th32MemoryBase;
            accessKey = processEntry.th32AccessKey;
        }

        public int ProcessID
        {
            get { return processID; }
        }

        public string Name
        {
            get
            {
                // Entries built from an ID, or whose native name was null, reach this branch;
                // since Path yields an empty string, GetFileName gives an empty name.
                if (name == null)
                {
                    name = System.IO.Path.GetFileName(this.Path);
                }
                return name;
            }
        }

        public string Path
        {
            get
            {
                if (path == null)
                {
                    path = "";
                }
                return path;
            }
        }

        public Version Version
        {
            get 
            {
                // With ver fixed at zero, both the high part (0 >> 16) and the low byte (0 & 0xff)
                // are 0, so the result is version 0.0.
                uint ver = 0;
                return new Version((int)(ver >> 16), (int)(ver & 0x00ff));
            }
        }

        public int Slot
        {
            get { return 0; }
        }

        public int UsageCount
        {
            get { return usageCount; }
        }

        public int ThreadCount
        {
            get { return threadCount; }
        }

        public int BasePriority
        {
            get { return basePriority; }
        }

        public IntPtr BaseAddress
        {
            get { return baseAddress; }
        }

        public int AccessKey
        {
            get { return accessKey; }
        }

        public int MemoryUsage
        {
            get { return 0; }
        }

        public override string ToString()
        {
            return this.Name;
        }

        public static ProcessEntry[] GetProcesses()
        {
            List<ProcessEntry> pl = new List<ProcessEntry>();
            IntPtr snapshot;
            // The native calls report success as 0; if the snapshot cannot be created, an empty
            // array is returned.
            if (NativeInterop.Shell.CreateProcessSnapshot(out snapshot) == 0)
            {
                ProcessEntry32 procEntry;
                bool ret = NativeInterop.Shell.GetFirstProcessEntry(snapshot, out procEntry) == 0;
                while (ret)
                {
                    pl.Add(new ProcessEntry(procEntry));
                    ret = NativeInterop.Shell.GetNextProcessEntry(snapshot, out procEntry) == 0;
                }
                // Reached only after enumeration stops and only when the snapshot was created, so
                // the handle is released exactly once.
                NativeInterop.Shell.CloseProcessSnapshot(snapshot);
            }
            return pl.ToArray();
        }

        public static ProcessEntry Start(string path, string arguments)
        {
            int processID;
            if (NativeInterop.Shell.CreateProcess(path, arguments, out processID) == 0)
            {
                return new ProcessEntry(processID);
            }
            // The program could not be started.
            return null;
        }
    }
}
