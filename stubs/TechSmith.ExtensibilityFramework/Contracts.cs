// Stand-in for the outside library TechSmith.ExtensibilityFramework: the contracts between the app
// (the plugin host) and its upload plugins: the contexts a plugin asks the host for, the
// sign-in information, and the output modules with their results.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace TechSmith.ExtensibilityFramework
{
    /// <summary>A service that the host offers to plugins.</summary>
    public interface IAppContext
    {
    }

    public interface IAppContextProvider
    {
        T GetContext<T>() where T : IAppContext;
        bool TryGetContext<T>(out T context) where T : IAppContext;
    }
}

namespace TechSmith.ExtensibilityFramework.Plugins
{
    /// <summary>What the host tells a plugin about itself.</summary>
    public interface IPluginContext : IAppContext
    {
        nint GetParentWindowHwnd();
        string GetPreferencesDirectory(string pluginId);
        string GetPreferencesDirectory(string pluginId, string moduleId);
        string GetProductName();
        string GetServerEnvironment();
        void TrackPluginEvent(string pluginId, int eventId);
    }

    /// <summary>The host's sign-in, as a plugin sees it.</summary>
    public interface ISignInContext<T> : IAppContext
    {
        event EventHandler<EventArgs> UserSignedIn;
        void ForceReauthorization();
        void LaunchSignIn();
        T GetAuthenticationInfo();
        bool IsSignedIn();
    }

    public class OAuthAuthenticationInfo
    {
        public OAuthAuthenticationInfo(string clientId, string clientSecret, string stsUrl,
            Func<string> getAccessToken, Func<string> getRefreshToken, Func<string> getFullRefreshToken)
        {
            ClientId = clientId;
            ClientSecret = clientSecret;
            StsUrl = stsUrl;
            GetAccessToken = getAccessToken;
            GetRefreshToken = getRefreshToken;
            GetFullRefreshToken = getFullRefreshToken;
        }

        public string ClientId { get; }
        public string ClientSecret { get; }
        public string StsUrl { get; }
        public Func<string> GetAccessToken { get; }
        public Func<string> GetRefreshToken { get; }
        public Func<string> GetFullRefreshToken { get; }
    }

    /// <summary>One file handed to an output: its name on the server and its content.</summary>
    public class FileMetadata
    {
        public string FileName { get; set; }
        public string Title { get; set; }
        /// <summary>Opens the content; the caller disposes the stream.</summary>
        public Func<Stream> OpenStream { get; set; }
    }
}

namespace TechSmith.ExtensibilityFramework.Plugins.Output
{
    using TechSmith.ExtensibilityFramework.Plugins;

    public interface IOutputListener
    {
        /// <summary>Progress 0-100 of the file at fileIndex.</summary>
        void ReportOutputProgress(int progress, int fileIndex);
    }

    public enum OutputResult
    {
        Failed,
        Canceled,
        Success,
    }

    public class OutputResultInfo
    {
        public OutputResult Result { get; set; }
        /// <summary>Where the output put the file (a URI), when it succeeded.</summary>
        public string OutputLocation { get; set; }
    }

    /// <summary>An output module of a plugin: sends files to a destination.</summary>
    public abstract class TechSmithOutput
    {
        public abstract string PluginId { get; }
        public abstract string Id { get; }
        public abstract Task TryPrepareOutputAsync(string displayName, List<FileMetadata> files);
        public abstract Task<IEnumerable<OutputResultInfo>> TryOutputAsync(List<FileMetadata> files, IOutputListener listener, CancellationToken cancellationToken);
    }
}
