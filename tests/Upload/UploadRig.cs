using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Knowmia.Uploader;
using LiteRecorderCommon.DestinationPicker;
using LiteRecorderCommon.Settings;
using LiteRecorderCommon.SignIn;
using LiteRecorderCommon.Upload;
using LiteRecorderCommon.Upload.Knowmia;
using LiteRecorderCommon.Upload.Screencast;
using SnagitLite.Settings;
using SnagitLite.Startup;
using TechSmith.ExtensibilityFramework;
using TechSmith.ExtensibilityFramework.Plugins;
using Unity;
using Unity.Lifetime;

namespace LiteRecorder.Tests.Upload
{
    /// <summary>
    /// The upload classes joined as the app's DependencyInjection joins them (that method names WPF
    /// types, so it cannot run under Mono): one PluginContext for both plugin contexts, the output
    /// providers and the two uploaders shared. The outside world is replaced: the settings folder is
    /// a temporary one, settings live in memory, the account is signed in.
    /// </summary>
    sealed class UploadRig : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "upload-" + Guid.NewGuid().ToString("N"));
        public readonly UnityContainer Container = new UnityContainer();
        public readonly MemorySettings Settings = new MemorySettings();
        public readonly Grant Entitlements = new Grant();
        public readonly List<UploadCompleteEventArgs> Completions = new List<UploadCompleteEventArgs>();
        public readonly List<int> Progress = new List<int>();
        readonly HashSet<IUploader> _listened = new HashSet<IUploader>();
        Action _onProgress;

        public UploadRig(params string[] launchArgs)
        {
            Directory.CreateDirectory(Folder);
            var c = Container;
            var signIn = new SignedInAccount();
            c.RegisterInstance<ISettingsDirectoryResolver>(new FolderResolver(Folder));
            c.RegisterInstance<ISettings>(Settings);
            c.RegisterInstance<ISignInManager>(signIn);
            c.RegisterInstance<IStartupParams>(new StartupParams(new LaunchArgs(launchArgs)));
            c.RegisterFactory<SnagitLite.ISnagitLiteApp>(_ => null);
            c.RegisterFactory<LiteRecorderCommon.IMessageBox>(_ => null);
            // The entitlement server's stand-in refuses every account; this test source grants what
            // a test adds to it.
            c.RegisterInstance<IEntitlementsProvider>(new EntitlementsProvider(signIn, Entitlements));

            c.RegisterInstance<IAppContextProvider>(new DependencyContainerContextProvider(c));
            c.RegisterType<PluginContext>(new ContainerControlledLifetimeManager());
            c.RegisterType<IPluginContext, PluginContext>();
            c.RegisterType<ICapturePluginContext, PluginContext>();
            c.RegisterType<IScreencastOutputProvider, ScreencastOutputProvider>(new ContainerControlledLifetimeManager());
            c.RegisterType<IKnowmiaOutputProvider, KnowmiaOutputProvider>(new ContainerControlledLifetimeManager());
            c.RegisterType<ScreencastUploader>(new ContainerControlledLifetimeManager());
            c.RegisterType<KnowmiaUploader>(new ContainerControlledLifetimeManager());
        }

        public string Uploads => Path.Combine(Folder, "Uploads");

        public string[] UploadedFiles => Directory.Exists(Uploads)
            ? Directory.GetFiles(Uploads, "*", SearchOption.AllDirectories) : new string[0];

        /// <summary>A recording of the given size with varying bytes.</summary>
        public string Recording(int size)
        {
            var path = Path.Combine(Folder, "capture.mp4");
            File.WriteAllBytes(path, Enumerable.Range(0, size).Select(i => (byte)(i * 7)).ToArray());
            return path;
        }

        /// <summary>Listens to the (shared) uploader as UploadingState does and runs one upload.</summary>
        public async Task<T> UploadAsync<T>(string path, Action<T> onProgress = null) where T : IUploader
        {
            var uploader = Container.Resolve<T>();
            _onProgress = () => onProgress?.Invoke(uploader);
            if (_listened.Add(uploader))
            {
                uploader.ProgressChanged += (s, e) =>
                {
                    lock (Progress) Progress.Add(e.Progress);
                    _onProgress();
                };
                uploader.UploadComplete += (s, e) => { lock (Completions) Completions.Add(e); };
            }
            uploader.StartFileUpload(new LiteRecorderCommon.VideoRecorder.VideoCapture(path, new SnagitLite.Utilities.FileWrapper()).GetUploadable());
            await uploader.CompleteUploadAsync();
            return uploader;
        }

        public void Dispose()
        {
            Container.Dispose();
            Directory.Delete(Folder, true);
        }
    }

    sealed class FolderResolver : ISettingsDirectoryResolver
    {
        readonly string _folder;
        public FolderResolver(string folder) { _folder = folder; }
        public string Resolve() => _folder;
    }

    sealed class LaunchArgs : ICommandLineParamsSource
    {
        public LaunchArgs(string[] args) { Parameters = args; }
        public string[] Parameters { get; }
    }

    sealed class MemorySettings : ISettings
    {
        readonly Dictionary<Setting, object> _values = new Dictionary<Setting, object>();
        public T Get<T>(Setting setting) => _values.TryGetValue(setting, out var v) ? (T)v : default(T);
        public void Set<T>(Setting setting, T value) { _values[setting] = value; SettingChanged?.Invoke(this, new SettingChangedEventArgs(setting)); }
        public event EventHandler<SettingChangedEventArgs> SettingChanged;
    }

    sealed class Grant : IEntitlementSource
    {
        public readonly List<Location> Locations = new List<Location>();
        public List<Location> EntitledLocations(string accessToken) => Locations.ToList();
    }

    sealed class SignedInAccount : ISignInManager
    {
        public Task<SignInResult> StartSignInAsync(bool forceReload, System.Threading.CancellationToken cancellationToken) => throw new NotSupportedException();
        public Task<SignInStatus> TryRestoreSavedToken() => Task.FromResult(Status);
        public void SignOut() { }
        public string UserName => "user";
        public string UserEmail => "user@localhost";
        public event EventHandler ExternalInteractionCompleted { add { } remove { } }
        public SignInStatus Status => SignInStatus.SignedIn;
        public OAuthAuthenticationInfo GetAuthenticationInfo() => null;
        public string GetAccessToken() => "token";
    }
}
