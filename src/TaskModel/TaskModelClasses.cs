using System;
using System.Runtime.InteropServices;
using CommonInterop;
using NativeAccess.TaskModel;
using Microsoft.Phone.InteropServices;
using GCHandle = Microsoft.Phone.InteropServices.GCHandle;

namespace NativeAccess.TaskModel
{
    /// <summary>
    /// Wraps a native property bag handle; this class never releases that handle.
    /// </summary>
    public class PropertyBag
    {
        public PropertyBag()
        {
             IntPtr propBagHandle;
            // create a new native property bag
            NativeInterop.EMClient.CreatePropertyBag(out propBagHandle);
            this.Handle = propBagHandle;
        }

        public PropertyBag(byte[] buffer)
        {
            IntPtr propBagHandle;
            // The buffer is pinned so the garbage collector cannot move it while native code reads
            // from its address.
            GCHandle bufferHandle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            try
            {
                NativeInterop.EMClient.DeserializePropertyBag(bufferHandle.AddrOfPinnedObject(), buffer.Length, out propBagHandle);
            }
            finally
            {
                // The pin is released as soon as the native call returns, or throws.
                bufferHandle.Free();
            }
            this.Handle = propBagHandle;
        }

        public IntPtr Handle { get; private set; }
        
        public void Clear()
        {
            NativeInterop.EMClient.ClearPropertyBag(this.Handle);
        }

        public byte[] Serialize()
        {
            // The buffer is sized from the native serialized size, so a bag holding 120 bytes of
            // data yields a 120-byte array.
            byte[] buffer = new byte[this.SerializedSize];            
            GCHandle bufferHandle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            // Native code writes into the pinned buffer, and the passed length keeps it from
            // writing past the array's end.
            NativeInterop.EMClient.SerializePropertyBag(this.Handle, bufferHandle.AddrOfPinnedObject(), buffer.Length);
            bufferHandle.Free();
            return buffer;
        }

        public Int32 SerializedSize
        {
            get
            {
                Int32 bagSize;
                NativeInterop.EMClient.GetPropertyBagSerializedSize(this.Handle, out bagSize);
                return bagSize;
            }
        }

        public Int32 PropertyCount
        {
            get
            {
                Int32 count;
                NativeInterop.EMClient.GetPropertyCount(this.Handle, out count);
                return count;
            }
        }

        public Property CreateProperty(String propertyName)
        {
            IntPtr propHandle;
            NativeInterop.EMClient.CreateProperty(this.Handle, propertyName, out propHandle);
            // The returned Property shares the native handle owned by this bag and holds no
            // ownership of it.
            return new Property(propHandle);
        }

        public void DeleteProperty(Property property)
        {
            // Deletion goes by name, so any property in this bag with the same name is removed,
            // not only the one passed in.
            NativeInterop.EMClient.DeleteProperty(this.Handle, property.Name);
        }

        public Property GetProperty(String propertyName)
        {
            IntPtr propHandle;
            NativeInterop.EMClient.GetProperty(this.Handle, propertyName, out propHandle);
            // A Property is always returned, even when the lookup finds nothing; check its Handle
            // before use.
            return new Property(propHandle);
        }
    }

    /// <summary>
    /// Each accessor reads or writes the native value on every call and caches nothing.
    /// </summary>
    public class Property
    {
        public Property(IntPtr handle) {
            this.Handle = handle;
        }

        public IntPtr Handle { get; private set; }

        public String Name
        {
            get
            {
                String propName;
                NativeInterop.EMClient.GetPropertyName(this.Handle, out propName);
                return propName;
            }
            set
            {
                NativeInterop.EMClient.SetPropertyName(this.Handle, value);
            }
        }

        /// <summary>
        /// Reading a typed value that does not match ValueType is left to the native side to
        /// handle.
        /// </summary>
        public String StringValue
        {
            get
            {
                String strVal;
                NativeInterop.EMClient.GetPropertyStringValue(this.Handle, out strVal);
                return strVal;
            }
            set
            {
                NativeInterop.EMClient.SetPropertyStringValue(this.Handle, value);
            }
        }

        public bool BoolValue
        {
            get
            {
                bool val;
                NativeInterop.EMClient.GetPropertyBoolValue(this.Handle, out val);
                return val;
            }
            set
            {
                NativeInterop.EMClient.SetPropertyBoolValue(this.Handle, value);
            }
        }

        public Int32 Int32Value
        {
            get
            {
                Int32 val;
                NativeInterop.EMClient.GetPropertyInt32Value(this.Handle, out val);
                return val;
            }
            set
            {
                NativeInterop.EMClient.SetPropertyInt32Value(this.Handle, value);
            }
        }

        public UInt32 UInt32Value
        {
            get
            {
                UInt32 val;
                NativeInterop.EMClient.GetPropertyUInt32Value(this.Handle, out val);
                return val;
            }
            set
            {
                NativeInterop.EMClient.SetPropertyUInt32Value(this.Handle, value);
            }
        }

        public Int64 Int64Value
        {
            get
            {
                Int64 val;
                NativeInterop.EMClient.GetPropertyInt64Value(this.Handle, out val);
                return val;
            }
            set
            {
                NativeInterop.EMClient.SetPropertyInt64Value(this.Handle, value);
            }
        }

        public UInt64 UInt64Value
        {
            get
            {
                UInt64 val;
                NativeInterop.EMClient.GetPropertyUInt64Value(this.Handle, out val);
                return val;
            }
            set
            {
                NativeInterop.EMClient.SetPropertyUInt64Value(this.Handle, value);
            }
        }

        public PropertyValueType ValueType
        {
            get
            {
                Int32 val;
                NativeInterop.EMClient.GetPropertyValueType(this.Handle, out val);
                // The native integer is cast without checking, so an unknown code becomes an
                // undefined PropertyValueType value.
                return (PropertyValueType)val;           
            }
        }
    }
}
