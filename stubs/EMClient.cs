// Stand-in for the phone's execution manager client, NativeInterop.EMClient and HostInfo:
// property bags are kept in memory, and a task's completion goes to the device log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using CommonInterop;
using Stubs;

namespace NativeInterop
{
    public class EMClient
    {
        private const int ERROR_INVALID_HANDLE = 6;
        private const int ERROR_INSUFFICIENT_BUFFER = 122;
        private const int ERROR_INVALID_DATATYPE = 1804;

        // Indexed by PropertyValueType.
        private static readonly Type[] ValueTypes = { typeof(string), typeof(bool), typeof(int), typeof(uint), typeof(long), typeof(ulong) };

        private static bool initialized;

        private readonly Dictionary<IntPtr, List<Property>> bags = new Dictionary<IntPtr, List<Property>>();
        private readonly Dictionary<IntPtr, Property> properties = new Dictionary<IntPtr, Property>();
        private int lastHandle;

        private class Property
        {
            public IntPtr Handle;
            public string Name;
            public PropertyValueType Type;
            public object Value;
        }

        public static void Initialize()
        {
            initialized = true;
        }

        public static void CompleteTask(uint instanceId, int result)
        {
            if (!initialized)
            {
                throw new InvalidOperationException("EMClient.Initialize was not called");
            }
            DeviceProfile.Log("CompleteTask", instanceId, result);
        }

        public static void Deinitialize()
        {
            initialized = false;
        }

        public int CreatePropertyBag(out IntPtr bag)
        {
            bag = new IntPtr(Interlocked.Increment(ref this.lastHandle));
            this.bags.Add(bag, new List<Property>());
            return 0;
        }

        public int ClearPropertyBag(IntPtr bag)
        {
            foreach (Property property in this.bags[bag])
            {
                this.properties.Remove(property.Handle);
            }
            this.bags[bag].Clear();
            return 0;
        }

        public int GetPropertyCount(IntPtr bag, out int count)
        {
            count = this.bags[bag].Count;
            return 0;
        }

        public int CreateProperty(IntPtr bag, string name, out IntPtr handle)
        {
            handle = this.AddProperty(bag, name, PropertyValueType.String, null);
            return 0;
        }

        /// <summary>
        /// Gives IntPtr.Zero when the bag holds no property of that name.
        /// </summary>
        public int GetProperty(IntPtr bag, string name, out IntPtr handle)
        {
            Property property = this.bags[bag].Find(delegate(Property p) { return p.Name == name; });
            handle = property == null ? IntPtr.Zero : property.Handle;
            return property == null ? ERROR_INVALID_HANDLE : 0;
        }

        /// <summary>
        /// Removes every property of that name.
        /// </summary>
        public int DeleteProperty(IntPtr bag, string name)
        {
            foreach (Property property in this.bags[bag].FindAll(delegate(Property p) { return p.Name == name; }))
            {
                this.properties.Remove(property.Handle);
                this.bags[bag].Remove(property);
            }
            return 0;
        }

        public int GetPropertyName(IntPtr handle, out string name)
        {
            name = this.properties[handle].Name;
            return 0;
        }

        public int SetPropertyName(IntPtr handle, string name)
        {
            this.properties[handle].Name = name;
            return 0;
        }

        public int GetPropertyValueType(IntPtr handle, out int type)
        {
            type = (int)this.properties[handle].Type;
            return 0;
        }

        public int GetPropertyStringValue(IntPtr handle, out string value)
        {
            return this.GetValue(handle, out value);
        }

        public int SetPropertyStringValue(IntPtr handle, string value)
        {
            return this.SetValue(handle, PropertyValueType.String, value);
        }

        public int GetPropertyBoolValue(IntPtr handle, out bool value)
        {
            return this.GetValue(handle, out value);
        }

        public int SetPropertyBoolValue(IntPtr handle, bool value)
        {
            return this.SetValue(handle, PropertyValueType.Bool, value);
        }

        public int GetPropertyInt32Value(IntPtr handle, out int value)
        {
            return this.GetValue(handle, out value);
        }

        public int SetPropertyInt32Value(IntPtr handle, int value)
        {
            return this.SetValue(handle, PropertyValueType.Int32, value);
        }

        public int GetPropertyUInt32Value(IntPtr handle, out uint value)
        {
            return this.GetValue(handle, out value);
        }

        public int SetPropertyUInt32Value(IntPtr handle, uint value)
        {
            return this.SetValue(handle, PropertyValueType.UInt32, value);
        }

        public int GetPropertyInt64Value(IntPtr handle, out long value)
        {
            return this.GetValue(handle, out value);
        }

        public int SetPropertyInt64Value(IntPtr handle, long value)
        {
            return this.SetValue(handle, PropertyValueType.Int64, value);
        }

        public int GetPropertyUInt64Value(IntPtr handle, out ulong value)
        {
            return this.GetValue(handle, out value);
        }

        public int SetPropertyUInt64Value(IntPtr handle, ulong value)
        {
            return this.SetValue(handle, PropertyValueType.UInt64, value);
        }

        public int GetPropertyBagSerializedSize(IntPtr bag, out int size)
        {
            size = this.Serialize(bag).Length;
            return 0;
        }

        public int SerializePropertyBag(IntPtr bag, IntPtr buffer, int length)
        {
            byte[] bytes = this.Serialize(bag);
            if (bytes.Length > length)
            {
                return ERROR_INSUFFICIENT_BUFFER;
            }
            Marshal.Copy(bytes, 0, buffer, bytes.Length);
            return 0;
        }

        public int DeserializePropertyBag(IntPtr buffer, int length, out IntPtr bag)
        {
            byte[] bytes = new byte[length];
            Marshal.Copy(buffer, bytes, 0, length);
            this.CreatePropertyBag(out bag);
            using (BinaryReader reader = new BinaryReader(new MemoryStream(bytes)))
            {
                for (int count = reader.ReadInt32(); count > 0; count--)
                {
                    string name = reader.ReadString();
                    PropertyValueType type = (PropertyValueType)reader.ReadInt32();
                    object value = reader.ReadBoolean() ? Convert.ChangeType(reader.ReadString(), ValueTypes[(int)type], CultureInfo.InvariantCulture) : null;
                    this.AddProperty(bag, name, type, value);
                }
            }
            return 0;
        }

        /// <summary>
        /// The count, then each property's name, type and value as text.
        /// </summary>
        private byte[] Serialize(IntPtr bag)
        {
            MemoryStream stream = new MemoryStream();
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(this.bags[bag].Count);
                foreach (Property property in this.bags[bag])
                {
                    writer.Write(property.Name);
                    writer.Write((int)property.Type);
                    writer.Write(property.Value != null);
                    if (property.Value != null)
                    {
                        writer.Write(Convert.ToString(property.Value, CultureInfo.InvariantCulture));
                    }
                }
            }
            return stream.ToArray();
        }

        private IntPtr AddProperty(IntPtr bag, string name, PropertyValueType type, object value)
        {
            Property property = new Property();
            property.Handle = new IntPtr(Interlocked.Increment(ref this.lastHandle));
            property.Name = name;
            property.Type = type;
            property.Value = value;
            this.bags[bag].Add(property);
            this.properties.Add(property.Handle, property);
            return property.Handle;
        }

        private int GetValue<T>(IntPtr handle, out T value)
        {
            object stored = this.properties[handle].Value;
            value = stored is T ? (T)stored : default(T);
            return stored is T ? 0 : ERROR_INVALID_DATATYPE;
        }

        private int SetValue(IntPtr handle, PropertyValueType type, object value)
        {
            this.properties[handle].Type = type;
            this.properties[handle].Value = value;
            return 0;
        }
    }

    /// <summary>
    /// The task host; its last instance is profile key LastInstanceId.
    /// </summary>
    public class HostInfo
    {
        public uint LastInstanceId
        {
            get
            {
                string text = DeviceProfile.Get("LastInstanceId");
                return text == null ? 0 : uint.Parse(text, CultureInfo.InvariantCulture);
            }
        }
    }
}
