using System.ComponentModel;
using System.IO;

namespace NativeAccess.FileSystem
{
    /// <summary>
    /// Reads attribute data from the file system for the entries that load it lazily.
    /// </summary>
    internal class FileSystem
    {
        private const int ERROR_PATH_NOT_FOUND = 3;

        internal static readonly FileSystem Instance = new FileSystem();

        internal void FSUpdateFileAttributeData(Directory directory)
        {
            DirectoryInfo info = new DirectoryInfo(directory.Path);
            if (!info.Exists)
            {
                throw new Win32Exception(ERROR_PATH_NOT_FOUND);
            }
            directory.SetAttributeData(info.Attributes, info.CreationTime, info.LastAccessTime, info.LastWriteTime);
        }
    }
}
