// Stand-in for the outside plugin Screencast (the upload server's client): its output "uploads"
// by copying the file into the Uploads folder under the preferences directory the host's plugin
// context gives, reporting progress and honouring cancellation, and returns the copy's URI.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using TechSmith.ExtensibilityFramework;
using TechSmith.ExtensibilityFramework.Plugins;
using TechSmith.ExtensibilityFramework.Plugins.Output;

namespace Screencast
{
    public class ScreencastPlugin
    {
        public const string PluginId = "{672CDBDB-0270-4eb9-83EC-216377522D21}";
        IAppContextProvider _contextProvider;

        public void Initialize(IAppContextProvider contextProvider)
        {
            _contextProvider = contextProvider;
        }

        public IEnumerable<object> GetModules()
        {
            yield return new ScreencastOutput(_contextProvider);
        }
    }

    public class ScreencastOutput : TechSmithOutput
    {
        readonly IAppContextProvider _contextProvider;

        public ScreencastOutput(IAppContextProvider contextProvider)
        {
            _contextProvider = contextProvider;
        }

        public override string PluginId => ScreencastPlugin.PluginId;

        public override string Id => "ScreencastOutput";

        /// <summary>Makes sure the destination folder exists.</summary>
        public override Task TryPrepareOutputAsync(string displayName, List<FileMetadata> files)
        {
            Directory.CreateDirectory(Destination);
            return Task.CompletedTask;
        }

        public override Task<IEnumerable<OutputResultInfo>> TryOutputAsync(List<FileMetadata> files, IOutputListener listener, CancellationToken cancellationToken)
            => LocalFolderUpload.CopyAsync(files, Destination, listener, cancellationToken);

        string Destination => Path.Combine(_contextProvider.GetContext<IPluginContext>().GetPreferencesDirectory(PluginId, Id), "Uploads");
    }

    /// <summary>Copies files into a folder as an upload would send them (shared by the upload plugins).</summary>
    internal static class LocalFolderUpload
    {
        const int Chunk = 81920;

        public static Task<IEnumerable<OutputResultInfo>> CopyAsync(List<FileMetadata> files, string folder, IOutputListener listener, CancellationToken cancellationToken)
            => Task.Run(() => Copy(files, folder, listener, cancellationToken));

        static IEnumerable<OutputResultInfo> Copy(List<FileMetadata> files, string folder, IOutputListener listener, CancellationToken cancellationToken)
        {
            var results = new List<OutputResultInfo>();
            Directory.CreateDirectory(folder);
            for (int index = 0; index < files.Count; index++)
                results.Add(CopyOne(files[index], index, folder, listener, cancellationToken));
            return results;
        }

        static OutputResultInfo CopyOne(FileMetadata file, int index, string folder, IOutputListener listener, CancellationToken cancellationToken)
        {
            var destination = UniquePath(folder, Path.GetFileName(file.FileName));
            try
            {
                using (var source = file.OpenStream())
                using (var target = File.Create(destination))
                {
                    long length = source.CanSeek ? source.Length : 0, copied = 0;
                    var buffer = new byte[Chunk];
                    int read;
                    while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        if (cancellationToken.IsCancellationRequested)
                            break;
                        target.Write(buffer, 0, read);
                        copied += read;
                        if (length > 0)
                            listener?.ReportOutputProgress((int)(copied * 100 / length), index);
                    }
                }
                if (cancellationToken.IsCancellationRequested)
                {
                    File.Delete(destination);
                    return new OutputResultInfo { Result = OutputResult.Canceled };
                }
                listener?.ReportOutputProgress(100, index);
                return new OutputResultInfo { Result = OutputResult.Success, OutputLocation = new Uri(destination).AbsoluteUri };
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                if (File.Exists(destination))
                    File.Delete(destination);
                return new OutputResultInfo { Result = OutputResult.Failed };
            }
        }

        static string UniquePath(string folder, string fileName)
        {
            var name = Path.GetFileNameWithoutExtension(fileName);
            var extension = Path.GetExtension(fileName);
            var path = Path.Combine(folder, fileName);
            for (int n = 2; File.Exists(path); n++)
                path = Path.Combine(folder, $"{name} ({n}){extension}");
            return path;
        }
    }
}
