// Stand-in for the outside library Squirrel (the updater): reads the release list (RELEASES) at
// the update location (an http(s) URL, a local folder or a file URL) and reports the newest release
// when it is newer than the running program. Downloading and installing a release is not rebuilt.
using System;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Squirrel
{
    public interface IUpdateManager : IDisposable
    {
        /// <summary>The newest release at the update location when it is newer than the installed one, else null.</summary>
        Task<ReleaseEntry> UpdateApp();
        Version CurrentlyInstalledVersion();
    }

    /// <summary>One line of RELEASES: "SHA1 name-version[-full|-delta].nupkg size".</summary>
    public class ReleaseEntry
    {
        static readonly Regex Line = new Regex(@"^(?<sha>[0-9A-Fa-f]+)\s+(?<file>\S+?-(?<version>\d+(\.\d+){1,3})(-full|-delta)?\.nupkg)\s+(?<size>\d+)$");

        ReleaseEntry(Version version)
        {
            Version = version;
        }

        public Version Version { get; }

        /// <summary>The entry of a RELEASES line, or null for a line that is not one.</summary>
        internal static ReleaseEntry Parse(string line)
        {
            var match = Line.Match(line.Trim());
            if (!match.Success)
                return null;
            return new ReleaseEntry(Version.Parse(match.Groups["version"].Value));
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
            var releases = ReadReleases().Split('\n');
            return releases.Select(ReleaseEntry.Parse).Where(e => e != null && e.Version > CurrentlyInstalledVersion())
                .OrderByDescending(e => e.Version).FirstOrDefault();
        });

        /// <summary>The version of the running program.</summary>
        public Version CurrentlyInstalledVersion() => (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version;

        /// <summary>Holds no open resources.</summary>
        public void Dispose()
        {
        }

        /// <summary>RELEASES under the location: an http(s) or file URL, or a local folder.</summary>
        string ReadReleases()
        {
            using (var client = new WebClient())
                return client.DownloadString(_updateLocation.TrimEnd('/', '\\') + "/RELEASES");
        }
    }
}
