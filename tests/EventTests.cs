using System.Diagnostics;
using CommonInterop;
using Xunit;

namespace NativeAccess.Tests
{
    public class EventTests
    {
        /// <summary>
        /// WaitOne returns the raw wait code rather than a bool. These are the Win32 codes for
        /// signalled and timed out.
        /// </summary>
        private const int WAIT_OBJECT_0 = 0;
        private const int WAIT_TIMEOUT = 258;

        [Fact]
        public void ANamedEventIsSetAndWaitedOnThroughAnotherHandle()
        {
            using (Event created = new Event(EventType.ManualReset, "job"))
            using (Event opened = Event.Open("job"))
            {
                Assert.Equal("job", opened.ToString());
                // A manual-reset event starts unset unless the constructor is told otherwise.
                Assert.False(created.Wait(0));
                // Setting through the handle from Open is seen on the created one, so both refer
                // to one named event.
                opened.Set();
                Assert.True(created.Wait(1000));
                // A manual-reset event stays set, so the untimed wait returns at once instead of
                // blocking.
                Assert.True(created.Wait());
                Assert.Equal(WAIT_OBJECT_0, Event.WaitOne(created, 0));
                created.Reset();
                // A reset through one handle is seen through the other.
                Assert.Equal(WAIT_TIMEOUT, Event.WaitOne(opened, 0));
                created.Close();
                // A second Close, and the Dispose at the end of the using block, must not throw.
                created.Close();
            }
        }

        [Fact]
        public void ManualResetStaysSetAndAutoResetIsConsumedByOneWait()
        {
            using (Event manual = new Event(EventType.ManualReset, true))
            using (Event auto = new Event(EventType.AutoReset, true))
            {
                Assert.True(manual.Wait(0));
                Assert.True(manual.Wait(0));
                Assert.True(auto.Wait(0));
                Assert.False(auto.Wait(0));
                // An unnamed event gives an empty string, not null.
                Assert.Equal("", auto.ToString());
            }
        }

        [Fact]
        public void WaitOnAnUnsetEventTimesOut()
        {
            using (Event unset = new Event(EventType.AutoReset))
            {
                Stopwatch watch = Stopwatch.StartNew();
                Assert.False(unset.Wait(200));
                // The bound is below 200 to allow for timer granularity.
                Assert.True(watch.ElapsedMilliseconds >= 150);
            }
        }

        [Fact]
        public void OpenGivesNullForANameNobodyCreated()
        {
            // Open reports a missing name with null rather than an exception.
            Assert.Null(Event.Open("nobody"));
        }
    }
}
