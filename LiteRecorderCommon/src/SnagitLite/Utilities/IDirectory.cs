/*
 * Directory operations: create, check existence, list files, and delete, optionally recursively.
 */
using System.IO;

namespace SnagitLite.Utilities
{
    public interface IDirectory
    {
        DirectoryInfo CreateDirectory(string path);
        bool Exists(string path);
        string[] GetFiles(string path);
        void Delete(string path, bool recursive = false);
    }
}
