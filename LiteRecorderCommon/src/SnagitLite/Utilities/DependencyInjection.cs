/*
 * Builds the Unity container for each way the app can start: the normal start with all services,
 * the installer run, a start on an unsupported operating system, and a start without Media
 * Foundation. Each method only registers mappings, and nothing is built until something is
 * resolved. Services registered with ContainerControlledLifetimeManager are built once and shared
 * by every resolve on that container. Services registered without a lifetime manager are built new
 * on each resolve. Delegate instances such as CreateImagePreview and CreateSaveFileDialog let
 * callers make fresh objects later without holding the container. The mode-specific methods
 * register small subsets so those start paths can resolve App, IAppStartup and their few
 * dependencies.
 */
using LiteRecorderCommon;
using LiteRecorderCommon.DestinationPicker;
using LiteRecorderCommon.DestinationPicker.Expiration;
using LiteRecorderCommon.DestinationPickerWindow;
using LiteRecorderCommon.Debug;
using LiteRecorderCommon.Logging;
using LiteRecorderCommon.Recovery;
using LiteRecorderCommon.Settings;
using LiteRecorderCommon.SignIn;
using LiteRecorderCommon.Upload;
using LiteRecorderCommon.Upload.Knowmia;
using LiteRecorderCommon.Upload.Screencast;
using LiteRecorderCommon.Utilities;
using LiteRecorderCommon.VideoRecorder;
using LiteRecorderCommon.Webcam;
using Identity.Product.Services;
using Identity.Product.UI.Interfaces;
using LiteRecorderInterfaces;
using Unity;
using Unity.Injection;
using Unity.Lifetime;
using RecorderUI.Utilities;
using Selection;
using SnagitLite.Installer;
using SnagitLite.Settings;
using SnagitLite.Startup;
using SnagitLite.Telemetry;
using Squirrel;
using TechSmith.ExtensibilityFramework;
using TechSmith.ExtensibilityFramework.Plugins;
using VideoPlayerControls;

namespace SnagitLite.Utilities
{
    /// <summary>
    /// Static holder for the registration sets; it keeps no state of its own, and each method
    /// writes only into the container it is given.
    /// </summary>
    public static class DependencyInjection
    {
        /// <summary>
        /// Registers the full normal start, then finishes with RegisterStartServices, so a
        /// container set up here also holds the sign-in, upload and recovery services.
        /// </summary>
        public static void Initialize(UnityContainer container)
        {
            container.RegisterType<IAppInstaller, AppInstaller>(new ContainerControlledLifetimeManager());
            container.RegisterType<ISquirrelApp, SquirrelApp>(new ContainerControlledLifetimeManager());
            container.RegisterType<IWindowsShell, WindowsShell>(new ContainerControlledLifetimeManager());
            container.RegisterType<IAppStartup, AppStartup>(new ContainerControlledLifetimeManager());
            container.RegisterType<ISnagitLiteApp, App>(new ContainerControlledLifetimeManager());
            container.RegisterType<IMainUI, MainUI>(new ContainerControlledLifetimeManager());
            container.RegisterType<IMessageBox, StyledMessageBox>(new ContainerControlledLifetimeManager());
            container.RegisterType<IProgressBar, StyledProgressBar>(new ContainerControlledLifetimeManager());
            // Timers and delayed actions are transient, so each consumer gets its own instance and
            // never shares ticks or pending actions with another.
            container.RegisterType<ITimer, MockableTimer>();
            container.RegisterType<IDelayedAction, DelayedAction>();
            // RecorderInteropEvents is registered as a shared concrete type so that the two
            // callback interfaces mapped to it below can resolve through that one object, the same
            // pattern the file's PluginContext comment relies on.
            container.RegisterType<RecorderInteropEvents, RecorderInteropEvents>(new ContainerControlledLifetimeManager());
            // Same pattern as RecorderInteropEvents: the concrete RecorderSettings is shared, and
            // IRecorderSettings below maps onto it.
            container.RegisterType<RecorderSettings>(new ContainerControlledLifetimeManager());

            container.RegisterType<IRecorderSettings, RecorderSettings>();
            container.RegisterType<IVideoRecorderCallback, RecorderInteropEvents>();
            container.RegisterType<IVideoRecorderCallbackEvents, RecorderInteropEvents>();
            container.RegisterType<IScreenBitmap, ScreenBitmap>(new ContainerControlledLifetimeManager());
            container.RegisterType<ISelectionProviderFactory, LiteRecorderSelectionProviderFactory>(new ContainerControlledLifetimeManager());
            // The empty InjectionConstructor makes Unity use the parameterless HotKeys constructor
            // instead of choosing one with injected arguments.
            container.RegisterType<IHotKeys, HotKeys>(new ContainerControlledLifetimeManager(),
                new InjectionConstructor());
            // The delegate builds a new UpdateManager for whatever url it is given, passing null
            // for the other three constructor arguments.
            container.RegisterInstance(new CreateUpdateManager<UpdateManager>(url => new UpdateManager(url, null, null, null)));
            container.RegisterType<IAppUpdater, AppUpdater<UpdateManager>>(new ContainerControlledLifetimeManager());
            container.RegisterType<ITempDirectoryFreeSpace, TempDirectoryFreeSpace>();
            container.RegisterType<IDiskSpacePrompt, DiskSpacePrompt>();
            container.RegisterType<ITelemetry, FileLoggingTelemetry>(new ContainerControlledLifetimeManager());
            container.RegisterType<IFile, FileWrapper>();
            container.RegisterType<IFilePicker, FilePicker>();
            container.RegisterType<IProcess, ProcessWrapper>();
            container.RegisterType<IClipboard, ClipboardWrapper>();
            container.RegisterType<IRedirectResolver, RedirectResolver>();
            container.RegisterType<IDirectory, DirectoryWrapper>();
            container.RegisterType<ILogger, FileLogger>(new ContainerControlledLifetimeManager());
            container.RegisterType<ISleepBlocker, SleepBlocker>();
            container.RegisterType<IVirtualScreen, VirtualScreenWrapper>();
            // The capture states from here to RecordingState are transient, so each resolve gives
            // a new state object with no values left from an earlier capture.
            container.RegisterType<ISelectionState, SelectionState>();
            container.RegisterType<IPrecaptureChoiceState, PrecaptureChoiceState>();
            container.RegisterType<IPrecaptureVideoState, PrecaptureVideoState>();
            container.RegisterType<ICountdownState, CountdownState>();
            container.RegisterType<IInitializingState, InitializingState>();
            container.RegisterType<IRecordingState, RecordingState>();
            // The task provider and recording dialog are shared, unlike the states around them, so
            // every state that resolves them works with the same instance.
            container.RegisterType<IRecordingTaskProvider, RecordingTaskProvider>(new ContainerControlledLifetimeManager());
            container.RegisterType<IRecordingDialog, RecordingDialog>(new ContainerControlledLifetimeManager());
            container.RegisterType<IUploadingState, UploadingState>();
            container.RegisterType<ISleepNotificationProvider, SleepNotificationProvider>(new ContainerControlledLifetimeManager());
            container.RegisterType<IRecordingTelemetryHelper, RecordingTelemetryHelper>();
            container.RegisterType<IRecorderSettingsStore, RecorderSettingsStore>();
            container.RegisterType<IPreferences, Preferences>();
            container.RegisterType<IStartupSettingsCommitter, StartupSettingsCommitter>();
            container.RegisterType<IUploadCompleteDialog, UploadCompleteDialog>();
            container.RegisterType<INotifyIcon, NotificationIcon>(new ContainerControlledLifetimeManager());
            container.RegisterType<ICaptureActivator, CaptureActivator>(new ContainerControlledLifetimeManager());
            container.RegisterType<IImagePreviewController, ImagePreviewController>();
            container.RegisterType<IVideoPreviewController, VideoPreviewController>();
            container.RegisterType<IImagePreviewState, ImagePreviewState>();
            container.RegisterType<IRecordingPreviewState, RecordingPreviewState>();
            // Each call of this delegate resolves IImagePreviewState from the container at that
            // moment, and because that state is transient, every preview gets a new state object.
            container.RegisterInstance(new CreateImagePreview(() => container.Resolve<IImagePreviewState>()));
            // Same as the image preview: each call resolves a new transient
            // IRecordingPreviewState.
            container.RegisterInstance(new CreateVideoPreview(() => container.Resolve<IRecordingPreviewState>()));
            container.RegisterType<IDpiChecker, DpiCheckerWrapper>();
            container.RegisterType<IVideoRecorderInterop, RecorderInterop>(new ContainerControlledLifetimeManager());
            container.RegisterType<ICaptureWorkflow, CaptureWorkflowController>();
            container.RegisterType<IDebugOptions, DebugActions>();
            container.RegisterType<ISystemEvents, SystemEventsWrapper>(new ContainerControlledLifetimeManager());
            container.RegisterType<ISettingsDirectoryResolver, SettingsDirectoryResolver>();
            container.RegisterType<IBuildDependencies, BuildDependencies>();
            container.RegisterType<ISettings, JsonSettings>(new ContainerControlledLifetimeManager());
            // Each call makes a new SaveFileDialogWrapper, so no dialog object is reused between
            // saves.
            container.RegisterInstance(new CreateSaveFileDialog(() => new SaveFileDialogWrapper()));
            container.RegisterType<IOSChecker, OSChecker>();
            container.RegisterType<IEnvironment, EnvironmentWrapper>();
            container.RegisterType<IRegistry, RegistryWrapper>();
            container.RegisterType<IDateTime, DateTimeWrapper>();
            // Registered as an instance that wraps this same container, so the context provider
            // resolves from the registrations made here.
            container.RegisterInstance<IAppContextProvider>(new DependencyContainerContextProvider(container));
            container.RegisterType<IPluginContext, PluginContext>();
            container.RegisterType<IKnowmiaOutputProvider, KnowmiaOutputProvider>(new ContainerControlledLifetimeManager());
            // The full type name picks the SignInContext class in LiteRecorderCommon.Upload; it is
            // shared, so all users of the interface see one sign-in state.
            container.RegisterType<ISignInContext<OAuthAuthenticationInfo>, LiteRecorderCommon.Upload.SignInContext>(new ContainerControlledLifetimeManager());
            container.RegisterType<IDestinationChecker, DestinationChecker>(new ContainerControlledLifetimeManager());
            container.RegisterType<IEntitlementsProvider, EntitlementsProvider>(new ContainerControlledLifetimeManager());
            container.RegisterType<IExpirationPopup, ExpirationPopup>(new ContainerControlledLifetimeManager());
            container.RegisterType<ICaptureArchive, CaptureArchive>(new ContainerControlledLifetimeManager());
            container.RegisterType<ICaptureFactory, CaptureFactory>(new ContainerControlledLifetimeManager());
            // Each call wraps the given path in a new FileInfoWrapper.
            container.RegisterInstance(new GetFileInfo(path => new FileInfoWrapper(path)));
            container.RegisterType<IPngEncoder, PngEncoder>();
            // Shared: the sign-in dialog that a capture opened is the one a second launch brings
            // forward, and the webcam preview is one window across the capture states.
            container.RegisterType<ISignInUI, SignInUI>(new ContainerControlledLifetimeManager());
            container.RegisterType<ICameraPreview, CameraPreview>(new ContainerControlledLifetimeManager());
            // Called last, so the start services are added after every registration above in the
            // same container.
            RegisterStartServices(container);
        }

        /// <summary>
        /// The services of the normal start that hold no window: the second-launch pipe, the launch
        /// parameters, sign-in, upload and recovery. Each is shared, so every user sees the same
        /// pipe, account, parameters and uploader. IUploader is the uploader of the upload mode
        /// saved when it is resolved, so each capture uses the destination chosen at that time.
        /// </summary>
        public static void RegisterStartServices(UnityContainer container)
        {
            // Command line source and startup params are shared, so every consumer reads the same
            // parsed parameters.
            container.RegisterType<ICommandLineParamsSource, CommandLineParamsSource>(new ContainerControlledLifetimeManager());
            container.RegisterType<IStartupParams, StartupParams>(new ContainerControlledLifetimeManager());
            container.RegisterType<ISingleInstance, SingleInstance>(new ContainerControlledLifetimeManager());
            container.RegisterType<IEnvironmentHelper, EnvironmentHelper>(new ContainerControlledLifetimeManager());
            container.RegisterType<IIdentityAccountListener, IdentityAccountListener>(new ContainerControlledLifetimeManager());
            container.RegisterType<IContentProvider, IdentityContentProvider>(new ContainerControlledLifetimeManager());
            // The delegate passes its ten arguments straight through, in the same order, to the
            // AccountController constructor.
            container.RegisterInstance(new CreateAccountController(
                (productData, profile, action, listener, content, control, owner, parent, reserved, server) =>
                    new AccountController(productData, profile, action, listener, content, control, owner, parent, reserved, server)));
            container.RegisterType<ISignInManager, IdentitySignIn>(new ContainerControlledLifetimeManager());
            // One PluginContext serves IPluginContext (registered above) and ICapturePluginContext,
            // so the Screencast uploader hears the events the plugins report through their context.
            container.RegisterType<PluginContext>(new ContainerControlledLifetimeManager());
            container.RegisterType<ICapturePluginContext, PluginContext>();
            container.RegisterType<IScreencastOutputProvider, ScreencastOutputProvider>(new ContainerControlledLifetimeManager());
            container.RegisterType<ScreencastUploader>(new ContainerControlledLifetimeManager());
            container.RegisterType<KnowmiaUploader>(new ContainerControlledLifetimeManager());
            // The factory has no lifetime manager, so it runs on every resolve and reads
            // UploadMode anew each time. With UploadMode set to Knowmia it returns the shared
            // KnowmiaUploader. Any other value returns the shared ScreencastUploader, so switching
            // modes back and forth hands out the same two uploader objects rather than new ones.
            container.RegisterFactory<IUploader>(c => c.Resolve<ISettings>().Get<UploadMode>(Setting.UploadMode) == UploadMode.Knowmia
                ? (IUploader)c.Resolve<KnowmiaUploader>()
                : c.Resolve<ScreencastUploader>());
            // Recovery checker and file recovery are shared, so one instance of each serves the
            // whole run.
            container.RegisterType<IRecoveryFileChecker, RecoveryFileChecker>(new ContainerControlledLifetimeManager());
            container.RegisterType<IFileRecovery, FileRecovery>(new ContainerControlledLifetimeManager());
        }

        /// <summary>
        /// Registers only what the installer run needs: install, shell and settings services,
        /// logging and telemetry, and the registry. Unlike Initialize, it maps IMessageBox to
        /// MessageBoxWrapper instead of StyledMessageBox, and it registers IUriProtocolSetup, which
        /// Initialize does not.
        /// </summary>
        public static void RegisterInstallerDependencies(UnityContainer container)
        {
            // The installer, the Squirrel app and the shell wrapper are shared, matching their
            // registrations in Initialize.
            container.RegisterType<IAppInstaller, AppInstaller>(new ContainerControlledLifetimeManager());
            container.RegisterType<ISquirrelApp, SquirrelApp>(new ContainerControlledLifetimeManager());
            container.RegisterType<IWindowsShell, WindowsShell>(new ContainerControlledLifetimeManager());
            container.RegisterType<IFile, FileWrapper>();
            container.RegisterType<IDirectory, DirectoryWrapper>();
            container.RegisterType<IStartupSettingsCommitter, StartupSettingsCommitter>();
            container.RegisterType<ISettingsDirectoryResolver, SettingsDirectoryResolver>();
            container.RegisterType<IBuildDependencies, BuildDependencies>();
            // Settings are shared here as in Initialize, so every installer service that resolves
            // ISettings gets the same JsonSettings object.
            container.RegisterType<ISettings, JsonSettings>(new ContainerControlledLifetimeManager());
            // The plain MessageBoxWrapper is used here; StyledMessageBox is used by the other
            // start paths.
            container.RegisterType<IMessageBox, MessageBoxWrapper>(new ContainerControlledLifetimeManager());
            container.RegisterType<IUriProtocolSetup, UriProtocolSetup>(new ContainerControlledLifetimeManager());
            container.RegisterType<ILogger, FileLogger>(new ContainerControlledLifetimeManager());
            container.RegisterType<ITelemetry, FileLoggingTelemetry>(new ContainerControlledLifetimeManager());
            container.RegisterType<IRegistry, RegistryWrapper>();
        }

        /// <summary>
        /// Registers the few services needed to start on an unsupported operating system: the OS
        /// and environment checks, the app, a message box, and a startup that maps to
        /// UnsupportedOperatingSystemStartup.
        /// </summary>
        public static void RegisterOperatingSystemCheckDependencies(UnityContainer container)
        {
            container.RegisterType<IEnvironment, EnvironmentWrapper>();
            container.RegisterType<IOSChecker, OSChecker>();
            // Unlike the shared AppStartup of Initialize, this startup is transient, so each
            // resolve builds a new one.
            container.RegisterType<IAppStartup, UnsupportedOperatingSystemStartup>();
            container.RegisterType<ISnagitLiteApp, App>(new ContainerControlledLifetimeManager());
            container.RegisterType<IMessageBox, StyledMessageBox>(new ContainerControlledLifetimeManager());
        }

        /// <summary>
        /// Registers the few services needed to start when Media Foundation is missing: settings
        /// and their directory, file access, telemetry, the app, a message box, and
        /// NoMediaFoundationStartup.
        /// </summary>
        public static void RegisterNoMediaDependencies(UnityContainer container)
        {
            container.RegisterType<ISettingsDirectoryResolver, SettingsDirectoryResolver>();
            container.RegisterType<ISnagitLiteApp, App>(new ContainerControlledLifetimeManager());
            container.RegisterType<IFile, FileWrapper>();
            container.RegisterType<ISettingsDirectoryResolver, SettingsDirectoryResolver>();
            container.RegisterType<IBuildDependencies, BuildDependencies>();
            // Settings are shared, so the startup and telemetry read from the same JsonSettings
            // object.
            container.RegisterType<ISettings, JsonSettings>(new ContainerControlledLifetimeManager());
            // The startup is transient here, as in the operating system check path.
            container.RegisterType<IAppStartup, NoMediaFoundationStartup>();
            container.RegisterType<IMessageBox, StyledMessageBox>(new ContainerControlledLifetimeManager());
            container.RegisterType<ITelemetry , FileLoggingTelemetry>(new ContainerControlledLifetimeManager());
        }
    }
}
