using System.Diagnostics;
using System.Linq;
using Xunit;

namespace NativeAccess.Tests
{
    public class ProcessEntryTests
    {
        [Fact]
        public void GetProcessesListsTheCurrentProcess()
        {
            Process current = Process.GetCurrentProcess();

            // Single also checks that the listing holds this process exactly once.
            ProcessEntry entry = ProcessEntry.GetProcesses().Single(p => p.ProcessID == current.Id);

            Assert.Equal(current.ProcessName, entry.Name);
            Assert.Equal(current.BasePriority, entry.BasePriority);
            Assert.True(entry.ThreadCount > 0);
        }

        [Fact]
        public void StartRunsTheProgram()
        {
            // A ten-second sleep keeps the process alive while the listing is taken. It is killed
            // in the finally block.
            ProcessEntry started = ProcessEntry.Start("/bin/sleep", "10");
            try
            {
                Assert.Contains(ProcessEntry.GetProcesses(), p => p.ProcessID == started.ProcessID);
            }
            finally
            {
                Process.GetProcessById(started.ProcessID).Kill();
            }
            // A program that cannot be started gives null rather than an exception.
            Assert.Null(ProcessEntry.Start("/no/such/program", ""));
        }
    }
}
