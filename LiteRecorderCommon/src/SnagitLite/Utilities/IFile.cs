/*
 * Abstracts file system operations: existence checks, delete, copy and move, reading, writing and
 * appending whole text, read and write streams, creation timestamps and an asynchronous delete.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace SnagitLite.Utilities
{
    public interface IFile
    {
        bool Exists(string filePath);
        void Delete(string filePath);

        void Copy(string source, string dest);
        void Move(string source, string dest);

        void AppendAllText(string filePath, string contents);
        string ReadAllText(string filePath);
        void WriteAllText(string filePath, string contents);

        Stream CreateReadStream(string filePath);
        Stream CreateWriteStream(string filePath);

        /// <summary>
        /// The only member that returns a Task.
        /// </summary>
        Task DeleteFileAsync(string filePath);

        DateTime GetCreationTime(string filepath);
        void SetCreationTime(string filepath, DateTime creationTime);
    }
}
