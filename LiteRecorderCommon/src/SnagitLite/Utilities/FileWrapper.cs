namespace SnagitLite.Utilities
{
    using System;
    using System.IO;
    using System.Threading.Tasks;

    /// <summary>
    /// Provides basic file operations.
    /// </summary>
    public class FileWrapper : IFile
    {
        /// <summary>
        /// Determines whether the specified file exists.
        /// </summary>
        /// <param name="filePath">The file to check.</param>
        /// <returns>
        /// true if the caller has the required permissions and path
        /// contains the name of an existing file; otherwise, false. This 
        /// method also returns false if path is null, an invalid path, 
        /// or a zero-length string. If the caller does not have sufficient 
        /// permissions to read the specified file, no exception is thrown
        /// and the method returns false regardless of the existence of 
        /// path.
        /// </returns>
        public bool Exists(string filePath)
        {
            return File.Exists(filePath);
        }

        /// <summary>
        /// Deletes the specified file. An exception is not thrown if the 
        /// specified file does not exist.
        /// </summary>
        /// <param name="filePath">The name of the file to be deleted.</param>
        public void Delete(string filePath)
        {
            // A missing file is not an error, but a missing parent directory throws
            // DirectoryNotFoundException.
            File.Delete(filePath);
        }

        /// <summary>
        /// Copies an existing file to a new location. An existing
        /// destination file is not overwritten.
        /// </summary>
        /// <param name="source">The file to copy.</param>
        /// <param name="dest">The destination for the file.</param>
        public void Copy(string source, string dest)
        {
            // A destination that already exists raises IOException; the source is left in place.
            File.Copy(source, dest);
        }

        /// <summary>
        /// Moves a file to a new location. An existing destination file
        /// is not overwritten.
        /// </summary>
        /// <param name="source">The file to move.</param>
        /// <param name="dest">The location of the file move.</param>
        public void Move(string source, string dest)
        {
            // A destination that already exists raises IOException and the source stays where it
            // was.
            File.Move(source, dest);
        }

        /// <summary>
        /// Appends text to a file, creating the file if it does not exist,
        /// and then closes the file.
        /// </summary>
        /// <param name="filePath">
        /// The file to which the string is being written to.
        /// </param>
        /// <param name="contents">
        /// The string to append to the file.
        /// </param>
        public void AppendAllText(string filePath, string contents)
        {
            // Writes UTF-8 without a byte order mark; existing content is kept and the new text is
            // added at the end.
            File.AppendAllText(filePath, contents);
        }

        /// <summary>
        /// Opens a text file, reads all text of the file, and then closes 
        /// the file.
        /// </summary>
        /// <param name="filePath">The file to open for reading.</param>
        /// <returns>The entire contents of the file.</returns>
        public string ReadAllText(string filePath)
        {
            // The encoding is detected from a byte order mark if there is one, otherwise UTF-8 is
            // assumed.
            return File.ReadAllText(filePath);
        }

        /// <summary>
        /// Creates a new file, writes the specified string to the file, 
        /// and then closes the file. If the target file already exists, 
        /// it is overwritten.
        /// </summary>
        /// <param name="filePath">The file to write to.</param>
        /// <param name="contents">The string to write to the file.</param>
        public void WriteAllText(string filePath, string contents)
        {
            File.WriteAllText(filePath, contents);
        }

        /// <summary>
        /// Creates a read-only stream to the specified file.
        /// </summary>
        /// <param name="filePath">The file to open.</param>
        /// <returns>Stream to the provided file.</returns>
        public Stream CreateReadStream(string filePath)
        {
            // Other readers can open the file while this stream is open, but writers are blocked;
            // the caller owns the stream and must dispose it.
            return new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
        }

        /// <summary>
        /// Creates a stream to the specified file.
        /// </summary>
        /// <param name="filePath">The file to create or overwrite.</param>
        /// <returns>Stream to the provided file.</returns>
        public Stream CreateWriteStream(string filePath)
        {
            // FileMode.Create truncates an existing file to zero length. This constructor opens it
            // read/write and lets others read it meanwhile.
            return new FileStream(filePath, FileMode.Create);
        }

        /// <summary>
        /// Attempts to delete the file asynchronously.
        /// </summary>
        /// <param name="filePath">Path to the file.</param>
        /// <returns>A task to test for completion.</returns>
        public async Task DeleteFileAsync(string filePath)
        {
            // The delete runs through Task.Factory.StartNew on the current task scheduler. A
            // NullReferenceException falls back to deleting on the calling thread; any other
            // exception reaches the awaiting caller.
            try
            {
                await Task.Factory.StartNew(() => {
                    Delete(filePath);
                });
            }
            catch (NullReferenceException)
            {
                Delete(filePath);
            }
        }

        /// <summary>
        /// Retrieves the creation date for the file at filepath.
        /// </summary>
        /// <param name="filepath">
        /// Full path to the file you're seeking the creation time for.
        /// </param>
        /// <returns>
        /// File's creation date.
        /// </returns>
        public DateTime GetCreationTime(string filepath)
        {
            // Returned in local time. For a missing file this returns a fixed placeholder time
            // instead of throwing.
            return File.GetCreationTime(filepath);
        }
        
        /// <summary>
        /// Sets the creation date of the file at `filepath` to
        /// <paramref name="creationTime"/>.
        /// </summary>
        /// <param name="filepath">
        /// Full path to the file you're wanting to change the creation
        /// date for.
        /// </param>
        /// <param name="creationTime">
        /// The creation time to set.
        /// </param>
        public void SetCreationTime(string filepath, DateTime creationTime)
        {
            // The value is taken as local time.
            File.SetCreationTime(filepath, creationTime);
        }
    }
}
