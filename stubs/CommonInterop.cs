// Stand-in for the phone's CommonInterop types.
using System;

namespace CommonInterop
{
    public enum EventType
    {
        AutoReset,
        ManualReset
    }

    public enum PropertyValueType
    {
        String,
        Bool,
        Int32,
        UInt32,
        Int64,
        UInt64
    }

    /// <summary>
    /// One process of a process snapshot.
    /// </summary>
    public struct ProcessEntry32
    {
        public int th32ProcessID;
        public string szExeFile;
        public int cntUsage;
        public int cntThreads;
        public int pcPriClassBase;
        public IntPtr th32MemoryBase;
        public int th32AccessKey;
    }
}
