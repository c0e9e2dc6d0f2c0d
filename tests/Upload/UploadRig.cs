using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using LiteRecorderCommon.DestinationPicker;
using LiteRecorderCommon.Settings;
using LiteRecorderCommon.SignIn;
using LiteRecorderCommon.Upload;
using LiteRecorderCommon.Upload.Knowmia;
using SnagitLite.Startup;
using TechSmith.ExtensibilityFramework;
using TechSmith.ExtensibilityFramework.Plugins;
using Unity;
using Unity.Lifetime;

namespace LiteRecorder.Tests.Upload
{
    /// <summary>
    /// The upload classes joined as the app's DependencyInjection joins them: its start services,
    /// with the services of Initialize (which names WPF types, so it cannot run under Mono) that
    /// they need: one context provider over this container, the plugin context and the Knowmia
    /// output provider. The outside world is replaced: the settings folder is a temporary one,
    /// settings live in memory, the account is signed in.
    /// </summary>
    sealed class UploadRig : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "upload-" + Guid.NewGuid().ToString("N"));
        public readonly UnityContainer Container;
        public readonly MemorySettings Settings = new MemorySettings();
        public readonly FakeEntitlements Entitlements = new FakeEntitlements();
        public readonly List<UploadCompleteEventArgs> Completions = new List<UploadCompleteEventArgs>();
        public readonly List<int> Progress = new List<int>();
        readonly HashSet<IUploader> _listened = new HashSet<IUploader>();
        Action _onProgress;

        public UploadRig(params string[] launchArgs)
        {
            Directory.CreateDirectory(Folder);
            var c = Container = StartContainer.Build(Settings);
            var signIn = new FakeSignIn();
            c.RegisterInstance<ISettingsDirectoryResolver>(new FolderResolver(Folder));
            c.RegisterInstance<ISignInManager>(signIn);
            c.RegisterInstance<ICommandLineParamsSource>(new CommandLineParamsSource(launchArgs));
            // The entitlement server's stand-in refuses every account; this test source grants what
            // a test adds to it.
            c.RegisterInstance<IEntitlementsProvider>(new EntitlementsProvider(signIn, Entitlements));

            c.RegisterInstance<IAppContextProvider>(new DependencyContainerContextProvider(c));
            c.RegisterType<IPluginContext, PluginContext>();
            c.RegisterType<IKnowmiaOutputProvider, KnowmiaOutputProvider>(new ContainerControlledLifetimeManager());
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
}
