/*
 * Models file-system entries: an abstract base derives Name from Path and defines equality by
 * Path, and a Directory subclass stores attributes and timestamps. A Directory built from only a
 * path starts with placeholder data and loads the real values on first access through
 * FileSystem.Instance.FSUpdateFileAttributeData. The internal constructor and SetAttributeData let
 * code that already has the data fill it in and mark it valid, so that call is skipped.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace NativeAccess.FileSystem
{
	public abstract class FileSystemObject : IEquatable<FileSystemObject>
	{
        /// <summary>
        /// System.IO.Path.GetFileName returns the text after the last directory separator, so a
        /// path ending in a separator gives an empty name.
        /// </summary>
        public string Name { get { return System.IO.Path.GetFileName(this.Path); } }

        /// <summary>
        /// Comparison uses exact, case-sensitive string equality of Path; a null argument gives
        /// false.
        /// </summary>
        public bool Equals(FileSystemObject other) { return other != null && Path.Equals(other.Path); }

        public abstract string Path { get; }
        public abstract FileAttributes Attributes { get; }
        public abstract DateTime CreationTime { get; }
        public abstract DateTime LastAccessTime { get; }
        public abstract DateTime LastWriteTime { get; }
    }

    public class Directory : FileSystemObject
    {
        private string path;
        private FileAttributes attributes;
		private DateTime creationTime;
		private DateTime lastAccessTime;
		private DateTime lastWriteTime;
		/// <summary>
		/// Set true only by the internal constructor or SetAttributeData; while it is false, every
		/// attribute getter attempts the refresh again.
		/// </summary>
		private bool isAttributeDataValid;

		/// <summary>
		/// Placeholders until refreshed: the Directory attribute and DateTime.MinValue for all
		/// three times, which is what callers see if the refresh fails.
		/// </summary>
		public Directory(string path)
        {
            this.path = path;
            attributes = FileAttributes.Directory;
            creationTime = DateTime.MinValue;
            lastAccessTime = DateTime.MinValue;
            lastWriteTime = DateTime.MinValue;
            isAttributeDataValid = false;
        }

        internal Directory(string path, FileAttributes attributes, DateTime creationTime, DateTime lastAccessTime, DateTime lastWriteTime)
        {
            this.path = path;
            this.attributes = attributes;
            this.creationTime = creationTime;
            this.lastAccessTime = lastAccessTime;
            this.lastWriteTime = lastWriteTime;
            isAttributeDataValid = true;
        }

        /// <summary>
        /// Overwrites all four values together and marks them valid, so later getters return them
        /// without another refresh.
        /// </summary>
        internal void SetAttributeData(FileAttributes attributes, DateTime creationTime, DateTime lastAccessTime, DateTime lastWriteTime)
        {
            this.attributes = attributes;
            this.creationTime = creationTime;
            this.lastAccessTime = lastAccessTime;
            this.lastWriteTime = lastWriteTime;
            isAttributeDataValid = true;
        }

        public override string Path
        {
            get { return path; }
        }

        public override FileAttributes Attributes
        {
            get
            {
                if (!isAttributeDataValid)
                {
                    try
                    {
                        // A Win32Exception is swallowed so the getter still returns the stored
                        // value; exceptions of other types reach the caller.
                        FileSystem.Instance.FSUpdateFileAttributeData(this);
                    }
                    catch (Win32Exception) { }
                }
                return attributes;
            }
        }

        public override DateTime CreationTime
        {
            get
            {
                if (!isAttributeDataValid)
                {
                    try
                    {
                        FileSystem.Instance.FSUpdateFileAttributeData(this);
                    }
                    catch (Win32Exception) { }
                }
                return creationTime;
            }
        }

		public override DateTime LastAccessTime
        {
            get
            {
                if (!isAttributeDataValid)
                {
                    try
                    {
                        FileSystem.Instance.FSUpdateFileAttributeData(this);
                    }
                    catch (Win32Exception) { }
                }
                return lastAccessTime;
            }
        }

        public override DateTime LastWriteTime
        {
            get
            {
                if (!isAttributeDataValid)
                {
                    try
                    {
                        FileSystem.Instance.FSUpdateFileAttributeData(this);
                    }
                    catch (Win32Exception) { }
                }
                return lastWriteTime;
            }
        }
    }
}
