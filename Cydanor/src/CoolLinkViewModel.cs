using System;
using System.Collections.ObjectModel;
using Cydanor.Business;
using Xamarin.Forms;

namespace Cydanor
{
    /// <summary>
    /// View model for the cool links screen: loads the institute's links once at construction and
    /// opens a tapped link in the external browser.
    /// </summary>
    public class CoolLinkViewModel : ViewModelBase
    {
        #region Fields

        ObservableCollection<CoolLink> coolLinkList;
        bool isListVisible = true;
        CoolLink selectedCoolLink;

        #endregion

        #region Properties

        public ObservableCollection<CoolLink> CoolLinkList
        {
            get { return coolLinkList; }
            set
            {
                coolLinkList = value;
                OnPropertyChanged(nameof(CoolLinkList));
            }
        }

        public bool IsListVisible
        {
            get { return isListVisible; }
            set
            {
                isListVisible = value;
                OnPropertyChanged(nameof(IsListVisible));
            }
        }

        /// <summary>
        /// A tap trigger, not a held selection: a non-null link is opened, then the value goes
        /// back to null so the same row can be tapped again.
        /// </summary>
        public CoolLink SelectedCoolLink
        {
            get { return selectedCoolLink; }
            set
            {
                if (value != null)
                {
                    OpenLink(value);
                }
                selectedCoolLink = null;
                OnPropertyChanged(nameof(SelectedCoolLink));
            }
        }

        #endregion

        #region Constructor

        public CoolLinkViewModel()
        {
            TitleName = "Cool Links";
            // Not awaited; LoadData catches and logs its own exceptions.
            LoadData();
        }

        #endregion

        #region Methods

        /// <summary>
        /// async void, called from the constructor; exceptions are caught and logged here because
        /// no caller can observe them.
        /// </summary>
        public async void LoadData()
        {
            try
            {
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }
                ProgressDialog.ShowProgress("Loading...");
                var response = await RepositoryInitiator<IUserRepository>.Instance.GetCoolLinkData();

                // Null Data hides the list without an alert; a non-200 status hides it and shows
                // the server's message.
                if (response.Data != null)
                {
                    if (response.Status == (int)ResponseStatus.Success)
                    {
                        CoolLinkList = new ObservableCollection<CoolLink>(response.Data);
                    }
                    else
                    {
                        ProgressDialog.HideProgress();
                        IsListVisible = false;
                        await Utilities.ShowOkAlertAsync(response.Message);
                    }
                }
                else
                {
                    IsListVisible = false;
                    ProgressDialog.HideProgress();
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

        /// <summary>
        /// Opens the link in the external browser; a link with no address does nothing.
        /// </summary>
        void OpenLink(CoolLink link)
        {
            try
            {
                if (!string.IsNullOrEmpty(link.LinkURL))
                {
                    Device.OpenUri(new Uri(link.LinkURL));
                }
            }
            catch (Exception ex)
            {
                Logger.SendErrorLog(ex);
            }
        }

        #endregion
    }
}
