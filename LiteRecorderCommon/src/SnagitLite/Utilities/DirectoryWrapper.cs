/*
 * Forwards each directory operation straight to System.IO.Directory, so callers can depend on
 * IDirectory instead of the static class.
 */
using System.IO;

namespace SnagitLite.Utilities
{
    internal class DirectoryWrapper : IDirectory
    {
        public DirectoryInfo CreateDirectory(string path)
        {
            return Directory.CreateDirectory(path);
        }

        public bool Exists(string path)
        {
            return Directory.Exists(path);
        }

        public string[] GetFiles(string path)
        {
            return Directory.GetFiles(path);
        }

        /// <summary>
        /// With recursive false, Directory.Delete throws if the directory still holds files or
        /// subdirectories.
        /// </summary>
        public void Delete(string path, bool recursive)
        {
            Directory.Delete(path, recursive);
        }
    }
}
