/*
 * Confirms an upload destination before a capture. CheckDestination says when a new check is due.
 * EnsureDestination first handles an expired sign-in through the popup, then keeps the saved mode
 * and location while they are still valid, and otherwise opens the picker. Every successful path
 * records the time in _lastConfirmed, either through Confirm or directly. CheckDestination
 * measures the interval from that shared timestamp.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Knowmia.Uploader;
using LiteRecorderCommon.DestinationPicker;
using LiteRecorderCommon.DestinationPicker.Expiration;
using LiteRecorderCommon.SignIn;
using LiteRecorderCommon.Upload;
using LiteRecorderCommon.Utilities;
using SnagitLite;
using SnagitLite.Settings;
using WPFCommonViewModel.Command;

namespace LiteRecorderCommon.DestinationPickerWindow
{
    /// <summary>
    /// Screencast needs only a signed-in account; a Knowmia location has to be one the account is
    /// entitled to. A confirmed destination is checked again after Setting.DestinationCheckInterval
    /// minutes, and at once when the account or the destination is gone.
    /// </summary>
    public class DestinationChecker : IDestinationChecker
    {
        private readonly ISignInManager _signInManager;
        private readonly ISettings _settings;
        private readonly IEntitlementsProvider _entitlements;
        private readonly IUIFactory _uiFactory;
        private readonly IExpirationPopup _expirationPopup;
        private readonly IDateTime _dateTime;
        /// <summary>
        /// This is null until the first success. Only a successful check sets it, and nothing
        /// clears it, so a failed check leaves the earlier time in place.
        /// </summary>
        private DateTime? _lastConfirmed;

        public DestinationChecker(ISignInManager signInManager, ISettings settings, IEntitlementsProvider entitlements,
            IUIFactory uiFactory, IExpirationPopup expirationPopup, IDateTime dateTime)
        {
            _signInManager = signInManager;
            _settings = settings;
            _entitlements = entitlements;
            _uiFactory = uiFactory;
            _expirationPopup = expirationPopup;
            _dateTime = dateTime;
        }

        /// <summary>
        /// True if any of the four tests holds. Example: with an interval of 30, a confirmation at
        /// minute 0 gives false at minute 29 (while signed in with a picked mode) and true at
        /// minute 30, because the test uses &gt;=. An interval of 0 is always due.
        /// </summary>
        public bool CheckDestination =>
            _lastConfirmed == null ||
            _signInManager.Status != SignInStatus.SignedIn ||
            _settings.Get<UploadMode>(Setting.UploadMode) == UploadMode.Unpicked ||
            _dateTime.Now - _lastConfirmed.Value >= TimeSpan.FromMinutes(_settings.Get<int>(Setting.DestinationCheckInterval));

        public async Task<bool> EnsureDestination()
        {
            // An expired sign-in is offered a retry, Screencast or another destination.
            while (_signInManager.Status == SignInStatus.Disconnected)
            {
                // Only Retry loops. The token restore is awaited and the status is tested again,
                // so the popup returns for as long as the account stays Disconnected.
                switch (_expirationPopup.ShowModal())
                {
                    case ExpirationPopupResult.Retry:
                        await _signInManager.TryRestoreSavedToken();
                        break;
                    case ExpirationPopupResult.Screencast:
                        // Screencast is confirmed with an empty Location and no further sign-in
                        // check.
                        return Confirm(UploadMode.Screencast, new Location());
                    case ExpirationPopupResult.DestinationPicker:
                        // The shown provider returns an empty list for any status other than
                        // SignedIn, so the picker then offers only Screencast and sign out.
                        return PickDestination(_entitlements.LastLocations());
                    // Cancel, and any other value, ends with no destination.
                    default:
                        return false;
                }
            }

            // Reached with any status other than Disconnected. Any status that is not SignedIn
            // fails without a popup.
            if (_signInManager.Status != SignInStatus.SignedIn)
            {
                return false;
            }

            List<Location> locations = _entitlements.LastLocations();
            UploadMode mode = _settings.Get<UploadMode>(Setting.UploadMode);
            Location location = _settings.Get<Location>(Setting.UploadLocation);
            // The saved choice is kept, with no picker, for Screencast or for a Knowmia location
            // found in the entitled list. Contains relies on Location's equality. Unpicked, or a
            // location no longer entitled, falls through to the picker.
            if (mode == UploadMode.Screencast || (mode == UploadMode.Knowmia && locations.Contains(location)))
            {
                _lastConfirmed = _dateTime.Now;
                return true;
            }

            return PickDestination(locations);
        }

        /// <summary>
        /// Returns true only when a location or Screencast is picked. Signing out or closing the
        /// window leaves picked false.
        /// </summary>
        private bool PickDestination(List<Location> locations)
        {
            bool picked = false;
            IDestinationPickerMenu picker = _uiFactory.CreateDestinationPicker();

            // Closing the picker after Confirm lets ShowDialog return with picked already set.
            void Pick(UploadMode mode, Location location)
            {
                picked = Confirm(mode, location);
                picker.Close();
            }

            picker.DataContext = new DestinationPickerViewModel
            {
                TopText = "Choose where your captures are uploaded.",
                ShowList = locations.Count > 0,
                Buttons = new ObservableCollection<DestinationPickerButtonViewModel>(locations.Select(location =>
                    new DestinationPickerButtonViewModel
                    {
                        Text = location.DisplayName,
                        Command = new RelayCommand(() => Pick(UploadMode.Knowmia, location))
                    })),
                ScreencastSelectedCommand = new RelayCommand(() => Pick(UploadMode.Screencast, new Location())),
                SignOutCommand = new RelayCommand(() =>
                {
                    // Closing after sign out leaves picked false, so EnsureDestination reports no
                    // destination.
                    _signInManager.SignOut();
                    picker.Close();
                })
            };
            picker.ShowDialog();
            return picked;
        }

        /// <summary>
        /// Saves mode and location together and restarts the interval. It cannot fail, so callers
        /// return its true directly.
        /// </summary>
        private bool Confirm(UploadMode mode, Location location)
        {
            _settings.Set(Setting.UploadMode, mode);
            _settings.Set(Setting.UploadLocation, location);
            _lastConfirmed = _dateTime.Now;
            return true;
        }
    }
}
