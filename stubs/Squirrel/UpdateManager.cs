// Stand-in for the outside library Squirrel (the updater): reads the release list (RELEASES) at
// the update location, a local folder or file URL, and reports the newest release. Downloading and
// installing a release is not rebuilt.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Squirrel
{
    public interface IUpdateManager : IDisposable
    {
        /// <summary>The newest release at the update location, or null when it lists none.</summary>
        Task<ReleaseEntry> UpdateApp();
        Version CurrentlyInstalledVersion();
    }

    /// <summary>One line of RELEASES: "SHA1 name-version[-full|-delta].nupkg size".</summary>
    public class ReleaseEntry
    {
        static readonly Regex Line = new Regex(@"^(?<sha>[0-9A-Fa-f]+)\s+(?<file>\S+?-(?<version>\d+(\.\d+){1,3})(-full|-delta)?\.nupkg)\s+(?<size>\d+)$");

        ReleaseEntry(string sha1, string filename, Version version, long filesize)
        {
            SHA1 = sha1;
            Filename = filename;
            Version = version;
            Filesize = filesize;
        }

        public string SHA1 { get; }
        public string Filename { get; }
        public Version Version { get; }
        public long Filesize { get; }

        /// <summary>The entry of a RELEASES line, or null for a line that is not one.</summary>
        internal static ReleaseEntry Parse(string line)
        {
            var match = Line.Match(line.Trim());
            if (!match.Success)
                return null;
            return new ReleaseEntry(match.Groups["sha"].Value, match.Groups["file"].Value,
                Version.Parse(match.Groups["version"].Value), long.Parse(match.Groups["size"].Value));
        }
    }

    public class UpdateManager : IUpdateManager
    {
        readonly string _updateLocation;

        public UpdateManager(string urlOrPath, string applicationName = null, string rootDirectory = null, object urlDownloader = null)
        {
            _updateLocation = urlOrPath;
        }

        public Task<ReleaseEntry> UpdateApp() => Task.Run(() =>
        {
            var releases = File.ReadAllLines(Path.Combine(LocalFolder(), "RELEASES"));
            return releases.Select(ReleaseEntry.Parse).Where(e => e != null).OrderByDescending(e => e.Version).FirstOrDefault();
        });

        /// <summary>The version of the running program.</summary>
        public Version CurrentlyInstalledVersion() => (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version;

        /// <summary>Holds no open resources.</summary>
        public void Dispose()
        {
        }

        string LocalFolder()
        {
            if (Uri.TryCreate(_updateLocation, UriKind.Absolute, out var uri) && !uri.IsFile)
                throw new NotSupportedException($"Only a local folder or file URL is read for updates, not {_updateLocation}.");
            return uri?.LocalPath ?? _updateLocation;
        }
    }
}
