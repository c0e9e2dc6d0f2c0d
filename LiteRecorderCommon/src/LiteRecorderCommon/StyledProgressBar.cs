/*
 * Runs a non-modal progress dialog that can be cancelled, finished with a continue button, or
 * turned into an error message. Show creates the window and the view model. SetProgress,
 * SetMessage, SetTitle, SetFinished and SetFailed then update the view model, and they do nothing
 * once the window is gone. On close, OnClosed clears both and raises Finished if _isFinished is
 * set, otherwise Cancelled. While CanCancel is false, the Closing handler refuses every close.
 */
using System;
using System.Collections.Generic;
using SnagitLite;
using System.Collections.ObjectModel;
using Unity;
using System.ComponentModel;
using System.Windows.Input;
using WPFCommonViewModel.Command;
using System.Windows;
using WPFCommonViewModel.ViewModel;
using LiteRecorderRes;
using LiteRecorderInterfaces;

namespace LiteRecorderCommon
{
    public sealed class StyledProgressBar : IProgressBar
    {
        private readonly IAppConfig _appConfig;

        public event EventHandler Cancelled;
        public event EventHandler<StyledProgressBarFinishedEventArgs> Finished;

        /// <summary>
        /// Unity calls this constructor, which makes real MessageBoxWindow instances; the other
        /// constructor takes any window factory.
        /// </summary>
        [InjectionConstructor]
        public StyledProgressBar(IAppConfig appConfig) : this(() => new MessageBoxWindow(), appConfig)
        {
        }

        private Func<IMessageBoxWindow> _createWindow;
        private bool _canCancel = true;
        private IMessageBoxWindow _window;
        private MessageBoxViewModel _viewModel;
        /// <summary>
        /// Decides which event OnClosed raises. SetFinished sets it, and Reset, the Cancel button
        /// and Close clear it.
        /// </summary>
        private bool _isFinished;
        /// <summary>
        /// True only after the finished button is clicked; it is passed to Finished so handlers can
        /// tell that from the window being closed another way.
        /// </summary>
        private bool _isFinishedAndContinued;

        public StyledProgressBar(Func<IMessageBoxWindow> createWindow, IAppConfig appConfig)
        {
            _createWindow = createWindow;
            _appConfig = appConfig;
        }

        public bool CanCancel
        {
            get => _canCancel;
            set
            {
                _canCancel = value;
                // Makes WPF re-query CanExecute, so the Cancel button, whose CanExecute reads
                // CanCancel, updates at once.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        public void Show(string title, string progressMessage)
        {
            _isFinishedAndContinued = false;

            // Calling Show on an open dialog only raises it, and the new title and message are
            // ignored.
            if (_window != null)
            {
                _window.BringToFront();
                return;
            }

            _viewModel = new MessageBoxViewModel
            {
                Title = title,
                Message = progressMessage,
                Buttons = new ObservableCollection<MessageBoxButtonViewModel>(),
                Icon = _appConfig.AppIcon,
                ShowMinimize = true,
            };

            _window = _createWindow();
            _window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            _window.DataContext = _viewModel;
            // Reset dereferences _viewModel, so it has to run after the view model is created.
            Reset();

            _window.Closing += OnClosing;
            _window.Closed += OnClosed;
            _window.Show();
            _window.BringToFront();
        }

        public void BringToFront()
        {
            // Needs an open window, because _window is null before Show and after the window
            // closes.
            _window.BringToFront();
        }

        public void Reset()
        {
            _isFinishedAndContinued = false;
            _viewModel.ShowProgressBar = true;
            _viewModel.Progress = 0;
            _viewModel.Buttons?.Clear();
            _viewModel.Buttons?.Add(new MessageBoxButtonViewModel
            {
                Text = Resources.Cancel,
                IsCancel = true,
                Command = new RelayCommand(() =>
                {
                    if (!CanCancel)
                    {
                        // Checked here as well as in CanExecute, so a press while cancelling is
                        // barred does nothing.
                        return;
                    }
                    // Clearing the flag makes this close report Cancelled.
                    _isFinished = false;
                    _window.Close();
                }, () => CanCancel
                ),
            });
            _isFinished = false;
        }

        private void OnClosing(object sender, CancelEventArgs args)
        {
            // Vetoes every close while cancelling is barred; Close lifts the bar first so its own
            // close goes through.
            args.Cancel = !_canCancel;
        }

        private void OnClosed(object sender, EventArgs e)
        {
            _window.Closing -= OnClosing;
            _window.Closed -= OnClosed;

            // Cleared before the events fire, so a handler may call Show and get a new window.
            _window = null;
            _viewModel = null;

            if (_isFinished)
            {
                // If the window is closed after SetFinished without using the button, Finished is
                // still raised, with continued false.
                Finished?.Invoke(this, new StyledProgressBarFinishedEventArgs(_isFinishedAndContinued));
            }
            else
            {
                Cancelled?.Invoke(this, EventArgs.Empty);
            }
        }

        public void SetProgress(int progress)
        {
            if (_viewModel != null)
            {
                _viewModel.Progress = progress;
            }
        }

        public void SetFinished(string finishedMessage, string buttonText)
        {
            if (_viewModel == null)
            {
                return;
            }

            // Set now, so closing the dialog any way other than Close reports Finished.
            _isFinished = true;
            _viewModel.Progress = 100;
            _viewModel.Message = finishedMessage;
            _viewModel.Buttons?.Clear();
            _viewModel.Buttons?.Add(new MessageBoxButtonViewModel
            {
                Text = buttonText,
                IsDefault = true,
                Command = new RelayCommand(() =>
                {
                    _isFinished = true;
                    _isFinishedAndContinued = true;
                    _window?.Close();
                })
            });
        }

        public void SetFailed(string errorTitle, string errorMessage)
        {
            if (_viewModel == null)
            {
                return;
            }

            // This OK button calls Close, so dismissing a failure raises Cancelled, not Finished.
            var closeButton = new MessageBoxButtonViewModel
            {
                Text = Resources.OK,
                IsDefault = true,
                Command = new RelayCommand(Close)
            };
            SetFailed(errorTitle, errorMessage, new[] { closeButton });
        }

        public void SetFailed(string title, string message, IEnumerable<MessageBoxButtonViewModel> buttons)
        {
            if (_viewModel == null)
            {
                return;
            }

            _viewModel.ShowProgressBar = false;
            _viewModel.Title = title;
            _viewModel.Message = message;
            _viewModel.Buttons?.Clear();
            // A new collection is assigned, so the old one is dropped after being cleared.
            _viewModel.Buttons = new ObservableCollection<MessageBoxButtonViewModel>(buttons);
        }

        public void SetTitle(string newTitle)
        {
            if (_viewModel != null)
            {
                _viewModel.Title = newTitle;
            }
        }

        public void SetMessage(string newMessage)
        {
            if (_viewModel != null)
            {
                _viewModel.Message = newMessage;
            }
        }

        public void Close()
        {
            // Lifts the cancel bar so OnClosing lets the close through, and clears _isFinished so
            // Cancelled is raised.
            CanCancel = true;
            _isFinished = false;
            _window?.Close();
        }
    }
}
