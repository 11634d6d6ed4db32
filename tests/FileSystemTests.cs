using System;
using System.IO;
using Xunit;

namespace NativeAccess.Tests
{
    public class FileSystemTests
    {
        [Fact]
        public void ADirectoryReadsItsAttributesAndTimes()
        {
            // A fresh GUID name keeps runs from sharing a directory.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(path);
            // A time in whole seconds avoids file-system time resolution, so the exact comparison
            // holds.
            DateTime written = new DateTime(2020, 1, 2, 3, 4, 5);
            System.IO.Directory.SetLastWriteTime(path, written);
            try
            {
                FileSystem.Directory directory = new FileSystem.Directory(path);

                Assert.True((directory.Attributes & FileAttributes.Directory) != 0);
                Assert.Equal(written, directory.LastWriteTime);
                Assert.Equal(Path.GetFileName(path), directory.Name);
                Assert.True(directory.Equals(new FileSystem.Directory(path)));
                // Equals compares the path case-sensitively, even where the file system may not.
                Assert.False(directory.Equals(new FileSystem.Directory(path.ToUpperInvariant())));
            }
            finally
            {
                System.IO.Directory.Delete(path);
            }
        }

        [Fact]
        public void AttributeDataIsLoadedOnceOnTheFirstRead()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(path);
            try
            {
                FileSystem.Directory directory = new FileSystem.Directory(path);
                // The constructor reads nothing yet. This change comes before the first read and
                // is seen.
                System.IO.Directory.SetLastWriteTime(path, new DateTime(2020, 1, 1));
                DateTime loaded = directory.CreationTime;
                // Later changes are not seen, because the data was loaded by the first read.
                System.IO.Directory.SetLastWriteTime(path, new DateTime(2021, 1, 1));

                Assert.Equal(loaded, directory.CreationTime);
                Assert.Equal(new DateTime(2020, 1, 1), directory.LastWriteTime);
            }
            finally
            {
                System.IO.Directory.Delete(path);
            }
        }

        [Fact]
        public void AMissingPathKeepsTheDefaults()
        {
            FileSystem.Directory directory = new FileSystem.Directory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));

            // A path that does not exist keeps the defaults: the Directory attribute and
            // DateTime.MinValue times.
            Assert.Equal(FileAttributes.Directory, directory.Attributes);
            Assert.Equal(DateTime.MinValue, directory.LastAccessTime);
        }
    }
}
