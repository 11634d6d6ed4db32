using System;
using CommonInterop;
using NativeAccess.TaskModel;
using Xunit;

namespace NativeAccess.Tests
{
    public class TaskModelTests
    {
        [Fact]
        public void APropertyBagIsSerializedAndReadBack()
        {
            PropertyBag bag = new PropertyBag();
            bag.CreateProperty("greeting").StringValue = "hello";

            byte[] bytes = bag.Serialize();
            PropertyBag copy = new PropertyBag(bytes);

            // SerializedSize matches the Serialize output, so a buffer can be sized before
            // serializing.
            Assert.Equal(bag.SerializedSize, bytes.Length);
            Assert.Equal(1, copy.PropertyCount);
            Assert.Equal("hello", copy.GetProperty("greeting").StringValue);
        }

        [Fact]
        public void EveryValueTypeSurvivesTheRoundTrip()
        {
            PropertyBag bag = new PropertyBag();
            bag.CreateProperty("s").StringValue = "text";
            bag.CreateProperty("b").BoolValue = true;
            bag.CreateProperty("i").Int32Value = -5;
            // The extreme values of each width catch truncation and sign loss in the round trip.
            bag.CreateProperty("u").UInt32Value = uint.MaxValue;
            bag.CreateProperty("l").Int64Value = long.MinValue;
            bag.CreateProperty("ul").UInt64Value = ulong.MaxValue;

            PropertyBag copy = new PropertyBag(bag.Serialize());

            Assert.Equal(6, copy.PropertyCount);
            Assert.Equal(PropertyValueType.String, copy.GetProperty("s").ValueType);
            Assert.Equal("text", copy.GetProperty("s").StringValue);
            Assert.Equal(PropertyValueType.Bool, copy.GetProperty("b").ValueType);
            Assert.True(copy.GetProperty("b").BoolValue);
            Assert.Equal(PropertyValueType.Int32, copy.GetProperty("i").ValueType);
            Assert.Equal(-5, copy.GetProperty("i").Int32Value);
            Assert.Equal(PropertyValueType.UInt32, copy.GetProperty("u").ValueType);
            Assert.Equal(uint.MaxValue, copy.GetProperty("u").UInt32Value);
            Assert.Equal(PropertyValueType.Int64, copy.GetProperty("l").ValueType);
            Assert.Equal(long.MinValue, copy.GetProperty("l").Int64Value);
            Assert.Equal(PropertyValueType.UInt64, copy.GetProperty("ul").ValueType);
            Assert.Equal(ulong.MaxValue, copy.GetProperty("ul").UInt64Value);
        }

        [Fact]
        public void PropertiesAreFoundRenamedAndDeletedByName()
        {
            PropertyBag bag = new PropertyBag();
            // The same name is given twice on purpose.
            bag.CreateProperty("twin");
            bag.CreateProperty("twin");
            Property other = bag.CreateProperty("other");

            // A missing name gives a property with a zero Handle, not null.
            Assert.Equal(IntPtr.Zero, bag.GetProperty("missing").Handle);
            other.Name = "renamed";
            // After a rename, the property is found under the new name with the same handle.
            Assert.Equal(other.Handle, bag.GetProperty("renamed").Handle);
            // Although twin was created twice, one delete leaves a count of 1 and no property
            // named twin.
            bag.DeleteProperty(bag.GetProperty("twin"));
            Assert.Equal(1, bag.PropertyCount);
            Assert.Equal(IntPtr.Zero, bag.GetProperty("twin").Handle);
            bag.Clear();
            Assert.Equal(0, bag.PropertyCount);
        }

        [Fact]
        public void CompleteFinishesTheHostsLastInstance()
        {
            // Complete always finishes the instance the host reports as last, here 42.
            Device.UseProfile("LastInstanceId=42");

            string log = Device.Log(delegate
            {
                Task.Complete(7);
                // Without an argument, the result sent is 0.
                Task.Complete();
            });

            Assert.Contains("device: CompleteTask 42 7", log);
            Assert.Contains("device: CompleteTask 42 0", log);
        }
    }
}
