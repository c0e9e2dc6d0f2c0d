// Stand-in for the outside plugin Knowmia (the upload server's client, + Knowmia.Uploader): its
// output "uploads" to a location by copying the file into a folder named after the location under
// the preferences directory the host's plugin context gives, reporting progress and honouring
// cancellation, and returns the copy's URI. Location compares by value.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Knowmia.Uploader;
using Screencast;
using TechSmith.ExtensibilityFramework;
using TechSmith.ExtensibilityFramework.Plugins;
using TechSmith.ExtensibilityFramework.Plugins.Output;

namespace Knowmia
{
    public interface IKnowmiaOutput
    {
        string PluginId { get; }
        string Id { get; }
        Task TryPrepareOutputAsync(string displayName, List<FileMetadata> files);
        Task<IEnumerable<OutputResultInfo>> TryOutputAsync(Location location, List<FileMetadata> files, IOutputListener listener, CancellationToken cancellationToken);
    }

    public class KnowmiaPlugin
    {
        IAppContextProvider _contextProvider;

        public void Initialize(IAppContextProvider contextProvider)
        {
            _contextProvider = contextProvider;
        }

        public IEnumerable<object> GetModules()
        {
            yield return new KnowmiaOutput(_contextProvider);
        }
    }

    public class KnowmiaOutput : IKnowmiaOutput
    {
        readonly IAppContextProvider _contextProvider;

        public KnowmiaOutput(IAppContextProvider contextProvider)
        {
            _contextProvider = contextProvider;
        }

        public string PluginId => "Knowmia";

        public string Id => "KnowmiaOutput";

        public Task TryPrepareOutputAsync(string displayName, List<FileMetadata> files)
        {
            Directory.CreateDirectory(Root);
            return Task.CompletedTask;
        }

        public Task<IEnumerable<OutputResultInfo>> TryOutputAsync(Location location, List<FileMetadata> files, IOutputListener listener, CancellationToken cancellationToken)
            => LocalFolderUpload.CopyAsync(files, Path.Combine(Root, FolderName(location)), listener, cancellationToken);

        string Root => Path.Combine(_contextProvider.GetContext<IPluginContext>().GetPreferencesDirectory(PluginId, Id), "Uploads");

        static string FolderName(Location location)
        {
            var name = location?.Id ?? location?.DisplayName ?? "Default";
            var invalid = Path.GetInvalidFileNameChars();
            return new string(name.Select(c => invalid.Contains(c) ? '_' : c).ToArray());
        }
    }
}

namespace Knowmia.Uploader
{
    /// <summary>A place on the server that uploads go to.</summary>
    public class Location : IEquatable<Location>
    {
        public string Id { get; set; }
        public string DisplayName { get; set; }

        public bool Equals(Location other) => !(other is null) && other.Id == Id && other.DisplayName == DisplayName;

        public override bool Equals(object obj) => Equals(obj as Location);

        public override int GetHashCode() => (Id ?? string.Empty).GetHashCode() ^ (DisplayName ?? string.Empty).GetHashCode();

        public static bool operator ==(Location a, Location b) => a is null ? b is null : a.Equals(b);

        public static bool operator !=(Location a, Location b) => !(a == b);
    }
}
