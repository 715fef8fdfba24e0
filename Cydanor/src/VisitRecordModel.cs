/*
 * View model for a visit-record screen that sends the visit place, purpose, description,
 * coordinates, address and device id to the user repository. Each property setter raises a change
 * notification for the bound view. SubmitCommand checks the network and the two required fields,
 * then shows progress, zeroes the coordinates and awaits GetLatLong. GetLatLong asks for location
 * permission, reads one position and resolves an address into Getaddress. The record is sent only
 * when both coordinates came back non-zero, and the progress dialog is hidden again in the finally
 * block.
 */
using Android.Content;
using Cydanor.Business;
using Cydanor.Droid;
using Plugin.Geolocator;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Cydanor.Business.ServiceCenter.Response;

namespace Cydanor
{
    public class VisitRecordModel : ViewModelBase
    {
        #region private

        /// <summary>
        /// The description is optional: it is not validated and is passed to the repository as it
        /// is, possibly null.
        /// </summary>
        private string _txtVisitplace, _txtPurposeplace, _txtDescriptionplace;
        private double _currentLat, _currentLong;
        /// <summary>
        /// Filled by GetLatLong from the resolved coordinates, only when location permission is
        /// granted.
        /// </summary>
        private string _getaddress;
        #endregion

        #region public
        public string TxtVisitplace
        {
            get { return _txtVisitplace; }
            set
            {
                _txtVisitplace = value;
                OnPropertyChanged("TxtVisitplace");
            }
        }
        public string TxtPurposeplace
        {
            get { return _txtPurposeplace; }
            set
            {
                _txtPurposeplace = value;
                OnPropertyChanged("TxtPurposeplace");
            }
        }
        public string TxtDescriptionplace
        {
            get { return _txtDescriptionplace; }
            set
            {
                _txtDescriptionplace = value;
                OnPropertyChanged("TxtDescriptionplace");
            }
        }
        public double CurrentLat
        {
            get { return _currentLat; }
            set
            {
                _currentLat = value;
                OnPropertyChanged("CurrentLat");
            }
        }
        public double CurrentLong
        {
            get { return _currentLong; }
            set
            {
                _currentLong = value;
                OnPropertyChanged("CurrentLong");
            }
        }
        public string Getaddress
        {
            get { return _getaddress; }
            set
            {
                _getaddress = value;
                OnPropertyChanged("Getaddress");
            }
        }
        #endregion

        #region constructor
        public VisitRecordModel()
        {
            TitleName = "Visit Detail";
        }
        #endregion

        #region method

        private Command _submitCommand;
        public Command SubmitCommand
        {
            get
            {
                // Created on first access and cached, so the view always binds to the same Command
                // instance.
                return _submitCommand ?? (_submitCommand = new Command(() =>
                {
                    SubmitCommandExecute();
                }));
            }
        }
        /// <summary>
        /// The network check sits outside the try, so its early return skips the finally; no
        /// progress dialog has been shown at that point. The validation alerts are not awaited, so
        /// the method returns while they are still on screen.
        /// </summary>
        private async void SubmitCommandExecute()
        {
            if (!NetworkProvider.IsAvailable())
            {
                await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                return;
            }
            try
            {
                if (string.IsNullOrEmpty(TxtVisitplace))
                {
                    Utilities.ShowOkAlert("Please enter Visit place");
                    return;
                }
                if (string.IsNullOrEmpty(TxtPurposeplace))
                {
                    Utilities.ShowOkAlert("Please enter Purpose ");
                    return;
                }
                // Shown before the location lookup, because the permission prompt and the position
                // fix (up to the 10000 ms timeout) can take a while.
                ProgressDialog.ShowProgress("Loading...");
                CurrentLat = 0;
                CurrentLong = 0;
                await GetLatLong();
                // Zero in either coordinate counts as "no position". GetLatLong leaves both at
                // zero when it opens settings, is refused permission or throws, so nothing is
                // sent. Values are reset before each attempt, so a later submit cannot reuse
                // coordinates from an earlier one.
                if (CurrentLat != 0 && CurrentLong != 0)
                {
                    BaseResponse response = await RepositoryInitiator<IUserRepository>.Instance.VisitLocationDetail(
                        TxtVisitplace, TxtPurposeplace, TxtDescriptionplace
                        , CurrentLat, CurrentLong, Getaddress, DependencyService.Get<IAppInfo>().GetUniqueDeviceId());
                    // A null response shows nothing; the finally block hides the progress and the
                    // page stays open.
                    if (response != null)
                    {
                        if (response.Status == (int)ResponseStatus.Success)
                        {
                            // On success with an empty message, no alert appears and the page is
                            // not popped.
                            if (!string.IsNullOrEmpty(response.Message))
                            {
                                // Hidden before the alert so the dialog does not cover it; the
                                // finally block hides it again.
                                ProgressDialog.HideProgress();
                                await Utilities.ShowOkAlertAsync(response.Message);
                                Navigation.Pop();
                            }
                        }
                        else
                        {
                            ProgressDialog.HideProgress();
                            await Utilities.ShowOkAlertAsync(response.Message);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.SendErrorLog(ex);
            }
            finally
            {
                ProgressDialog.HideProgress();
            }
        }
        #endregion

        #region current lat long get
        /// <summary>
        /// it will get current lat log
        /// </summary>
        /// <returns></returns>
        public async Task GetLatLong()
        {
            try
            {
                bool ISDevice = true;
                // Permission is requested and then checked. If the request result contains a
                // Location entry, that status overrides the separate check.
                Dictionary<Permission, PermissionStatus> results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Location });
                PermissionStatus status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);
                if (results.ContainsKey(Permission.Location))
                    status = results[Permission.Location];
                if (status == PermissionStatus.Granted)
                {
                    if (ISDevice)
                    {
                        // Opens the system location settings and returns with both coordinates
                        // still zero, so the caller sends nothing and the user must submit again
                        // after enabling location.
                        if (!CrossGeolocator.Current.IsGeolocationEnabled)
                        {
                            Intent intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
                            intent.SetFlags(ActivityFlags.NewTask);
                            MainActivity.ShareActivityContext.StartActivity(intent);
                            return;
                        }

                        // If the locator is already listening, no position is read and the
                        // coordinates stay zero. The address lookup below still runs with those
                        // values.
                        if (!CrossGeolocator.Current.IsListening && CrossGeolocator.Current.IsGeolocationEnabled && CrossGeolocator.Current.IsGeolocationAvailable)
                        {

                            var locator = CrossGeolocator.Current;
                            locator.DesiredAccuracy = 100;
                            // Listening starts with 1000 ms and 1000.0 distance thresholds before
                            // the one-shot GetPositionAsync with its 10000 ms timeout. The finally
                            // block stops listening even when that call throws, so IsListening is
                            // false on the next submit.
                            await locator.StartListeningAsync(1000, 1000.0, false);
                            try
                            {
                                var position = await locator.GetPositionAsync(10000);
                                CurrentLat = position.Latitude;
                                CurrentLong = position.Longitude;
                            }
                            finally
                            {
                                await locator.StopListeningAsync();
                            }
                        }
                    }
                    else
                    {
                        CurrentLat = 23.1171;
                        CurrentLong = 72.5575;
                    }
                    // Resolves whatever coordinates are set at this point, including zeros when no
                    // position was read.
                    var text = await Business.Service.GetAddressFromLatLong(CurrentLat, CurrentLong);
                    Getaddress = text;
                }
                else
                {
                    // Hidden first so the progress dialog does not sit over the yes/no prompt.
                    ProgressDialog.HideProgress();
                    var res = await Utilities.ShowYesNowAlert("Do you want enable location permission from settings");
                    if (res)
                    {
                        // Opens this app's settings; the coordinates remain zero, so the pending
                        // submit sends nothing.
                        CrossPermissions.Current.OpenAppSettings();
                        return;
                    }
                    else
                    {
                        Utilities.ShowOkAlert("We can't submit your Visiting request without current location");
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure, such as the position request throwing, leaves the coordinates at zero
                // unless they were already set. The caller therefore skips sending, and the
                // exception is only logged.
                ProgressDialog.HideProgress();
                Logger.SendErrorLog(ex);
            }
        }
        #endregion
    }
}
