using System;

using CommonInterop;

namespace NativeAccess
{
    /// <summary>
    /// Wraps a native event handle, which stays owned by this object until Close or Dispose
    /// releases it.
    /// </summary>
    public class Event : IDisposable
    {
        private const int INFINITE = -1;
        private const int WAIT_FAILED = -1;
        private const int WAIT_OBJECT_0 = 0;
        private const int WAIT_TIMEOUT = 258;
        private const Int32 EVENT_PULSE = 1;
        private const Int32 EVENT_RESET = 2;
        private const Int32 EVENT_SET = 3;

        private IntPtr handle;
        private EventType type;
        private String name;

        #region Construction
        public Event(EventType type)
        {
            this.type = type;
            this.name = null;
            // Only ManualReset maps to a manual-reset native event; every other EventType value
            // creates an auto-reset one.
            NativeInterop.Shell.CreateEvent(type == EventType.ManualReset, false, null, out this.handle);
        }

        public Event(EventType type, bool initialState)
        {
            this.type = type;
            this.name = null;            
            NativeInterop.Shell.CreateEvent(type == EventType.ManualReset, initialState, null, out this.handle);
        }

        public Event(EventType type, String name)
        {
            this.type = type;
            this.name = name;            
            NativeInterop.Shell.CreateEvent(type == EventType.ManualReset, false, name, out this.handle);
        }
        public Event(EventType type, String name, bool initialState) {
            this.type = type;
            this.name = name;            
            NativeInterop.Shell.CreateEvent(type == EventType.ManualReset, initialState, name, out this.handle);
        }
        
        /// <summary>
        /// Takes over an already opened handle without creating a new one; Open is its only caller.
        /// </summary>
        private Event(IntPtr handle, EventType type, String name)
        {
            this.type = type;
            this.name = name;
            this.handle = handle;
        }
        #endregion
        #region Properties
        public EventType Type
        {
            get { return this.type; }
        }

        public String Name
        {
            get { return this.name; }
        }

        public IntPtr Handle
        {
            get { return this.handle; }
        }
        #endregion
        #region Members
        public void Dispose() {
            Close();
        }

        public override string ToString()
        {
            // Unnamed events print as an empty string rather than null.
            if (this.name != null)
            {
                return this.name;
            }
            return String.Empty;
        }

        public void Close()
        {
            // Zeroing the handle after closing makes a second Close or Dispose a no-op rather than
            // closing the same handle twice.
            if (this.handle != IntPtr.Zero)
            {
                NativeInterop.Shell.CloseHandle(this.handle);
                this.handle = IntPtr.Zero;
            }
        }

        public void Set()
        {
            NativeInterop.Shell.EventModify(this.handle, EVENT_SET);
        }

        public void Reset()
        {
            NativeInterop.Shell.EventModify(this.handle, EVENT_RESET);
        }


        /// <summary>
        /// Blocks the current thread until the current WaitHandle receives a signal.
        /// </summary>
        /// <returns>true if the current instance receives a signal. If the current instance is never signaled, WaitOne never returns.</returns>
        public bool Wait()
        {
            return Event.WaitOne(this) == WAIT_OBJECT_0;
        }

        /// <summary>
        /// Blocks the current thread until the current WaitHandle receives a signal, using a 32-bit signed integer to specify the time interval in milliseconds.
        /// </summary>
        /// <param name="timeout">-1 to wait indefinitely</param>
        /// <returns>true if the current instance receives a signal; otherwise false.</returns>
        public bool Wait(Int32 timeout)
        {
            // A timeout or a failed wait both come back as false, so the two cannot be told apart
            // here; use WaitOne for the raw status.
            return Event.WaitOne(this, timeout) == WAIT_OBJECT_0;
        }

        public static int WaitOne(Event eventToWait)
        {
            // waits indefinitely
            int eventStatus;
            // The raw status is returned so callers can tell WAIT_OBJECT_0 from WAIT_TIMEOUT or
            // WAIT_FAILED.
            NativeInterop.Shell.WaitForSingleObject(eventToWait.Handle, INFINITE, out eventStatus);
            return eventStatus; 
        }

        public static int WaitOne(Event eventToWait, Int32 timeout)
        {
            int eventStatus;
            NativeInterop.Shell.WaitForSingleObject(eventToWait.Handle, timeout, out eventStatus);
            return eventStatus;
        }

        public static Event Open(String name)
        {
            IntPtr handle;            
            NativeInterop.Shell.OpenEvent(name, out handle);

            // A zero handle means no event with this name could be opened, and the caller gets
            // null instead of an Event.
            if (handle != IntPtr.Zero)
            {
                // Opened events are always tagged AutoReset because the opening call reports no
                // reset mode, so Type may not match the event as it was created.
                return new Event(handle, EventType.AutoReset, name);
            }

            return null;
        }
        #endregion
    }
}
