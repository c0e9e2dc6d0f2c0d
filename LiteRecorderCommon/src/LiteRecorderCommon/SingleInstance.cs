/*
 * Lets only one process own a fixed named-pipe WCF endpoint. The constructor tries to open it, and
 * success makes this the first instance. A later instance instead sends its command-line arguments
 * to that endpoint. The first instance parses them and, on the UI dispatcher, raises
 * AuthCodeReceived when an auth code is present, or SecondInstanceLaunched otherwise. It returns
 * whether the launch was handled.
 */
using SnagitLite;
using SnagitLite.Startup;
using LiteRecorderInterfaces;
using System;
using System.ServiceModel;

namespace LiteRecorderCommon
{
    /// <summary>
    /// A single instance context makes the host dispatch every incoming call to this object.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class SingleInstance : ISingleInstance, ISecondInstanceListener, IDisposable
    {
        public event EventHandler<SecondInstanceLaunchedEventArgs> SecondInstanceLaunched;
        public event EventHandler<AuthCodeReceivedEventArgs> AuthCodeReceived;

        /// <summary>
        /// Every process uses the same address, which is how a later instance finds the first.
        /// </summary>
        private static string _baseAddress = "net.pipe://localhost/5116111B-6C1B-4635-A6B3-C91A79CCA0AD";
        private static string _serviceAddress = "SingleInstance";

        private readonly ICommandLineParamsSource _commandLineParams;
        private readonly ILogger _log;
        private ServiceHost _listenerService;

        public SingleInstance(ICommandLineParamsSource commandLineParams, ILogger log)
        {
            // Whether this succeeds is the only thing IsFirstInstance reports.
            CreateServiceEndpoint();

            _commandLineParams = commandLineParams;
            _log = log;
        }

        public bool IsFirstInstance()
        {
            return _listenerService != null;
        }

        /// <summary>
        /// Returns false for the first instance or a faulted channel; only
        /// CommunicationObjectFaultedException is caught, and other communication errors reach the
        /// caller.
        /// </summary>
        public bool ForwardParamsToRunningInstance()
        {
            if (IsFirstInstance())
            {
                return false;
            }

            try
            {
                using (var listener = new ListenerClient())
                {
                    int count = _commandLineParams.Parameters?.Length ?? 0;
                    _log.Log("Sending " + count + " args to running instance");
                    return listener.OnSecondInstanceActivated(_commandLineParams.Parameters);
                }
            }
            catch (CommunicationObjectFaultedException)
            {
            }

            return false;
        }

        /// <summary>
        /// Runs in the first instance when WCF dispatches a call; the arguments go through the same
        /// startup parser as a normal launch.
        /// </summary>
        bool ISecondInstanceListener.OnSecondInstanceActivated(string[] args)
        {
            _log.Log("Recieved " + (args?.Length ?? 0) + " args");

            var startupParams = new StartupParams(new CommandLineParamsSource(args));
            
            if (!string.IsNullOrEmpty(startupParams.AuthCode))
            {
                // '#' characters are trimmed from both ends of the code, and true is returned
                // whether or not anyone handled the event.
                var eventArgs = new AuthCodeReceivedEventArgs(startupParams.AuthCode.Trim('#'));
                System.Windows.Application.Current?.Dispatcher.Invoke(() => AuthCodeReceived?.Invoke(this, eventArgs));
                return true;
            }

            var secondInstanceEventArgs = new SecondInstanceLaunchedEventArgs(args);
            // Dispatcher.Invoke is synchronous, so Handled is read after the handlers run; without
            // a current Application no event fires and Handled's initial value is returned.
            System.Windows.Application.Current?.Dispatcher.Invoke(() => SecondInstanceLaunched?.Invoke(this, secondInstanceEventArgs));

            return secondInstanceEventArgs.Handled;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                _listenerService?.Close();
                ((IDisposable)_listenerService)?.Dispose();
                // Clearing the host also makes IsFirstInstance return false after disposal.
                _listenerService = null;
            }
        }

        private void CreateServiceEndpoint()
        {
            try
            {
                _listenerService = new ServiceHost(this, new[] { new Uri(_baseAddress) });
                _listenerService.AddServiceEndpoint(typeof(ISecondInstanceListener),
                                                  new NetNamedPipeBinding(),
                                                  _serviceAddress);
                _listenerService.Open();
            }
            catch (AddressAlreadyInUseException)
            {
                // Another process already owns the address, so the partly built host is aborted
                // and left null, which marks this as a second instance.
                _listenerService?.Abort();
                _listenerService = null;
            }
        }

        /// <summary>
        /// Client proxy whose address joins the base and service parts with a slash, matching the
        /// relative endpoint the host adds.
        /// </summary>
        private class ListenerClient : ClientBase<ISecondInstanceListener>, ISecondInstanceListener
        {
            public ListenerClient()
            : base(new NetNamedPipeBinding(),
                new EndpointAddress(string.Join("/", _baseAddress, _serviceAddress)))
            {
            }

            public bool OnSecondInstanceActivated(string[] args)
            {
                return Channel.OnSecondInstanceActivated(args);
            }
        }
    }
}
