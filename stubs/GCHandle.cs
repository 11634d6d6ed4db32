// Stand-in for the phone SDK's Microsoft.Phone.InteropServices.GCHandle, handing on to .NET's.
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Phone.InteropServices
{
    public struct GCHandle
    {
        private System.Runtime.InteropServices.GCHandle handle;

        public static GCHandle Alloc(object value, GCHandleType type)
        {
            GCHandle result;
            result.handle = System.Runtime.InteropServices.GCHandle.Alloc(value, type);
            return result;
        }

        public IntPtr AddrOfPinnedObject()
        {
            return this.handle.AddrOfPinnedObject();
        }

        public void Free()
        {
            this.handle.Free();
        }
    }
}
