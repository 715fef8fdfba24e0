/*
 * Backs the birthday popup. It builds an HTML page that shows the session's birthday image for a
 * web view to bind to, and exposes a command that closes the topmost popup.
 */
using Cydanor.Business;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;

namespace Cydanor
{
    public class BirthdayViewModel : ViewModelBase
    {
        #region Isibilities
        private HtmlWebViewSource _htmlSource;
        #endregion

        #region Properties
        public HtmlWebViewSource HtmlSource
        {
            get
            {
                return _htmlSource;
            }
            set
            {
                _htmlSource = value;
                // This fires only when a new source object is assigned. Editing Html on the
                // current object does not raise it.
                OnPropertyChanged("HtmlSource");
            }
        }
        #endregion
        public BirthdayViewModel()
        {
            HtmlSource = new HtmlWebViewSource();
            // The page is built by appending to the source that was just assigned, so the first
            // notification reports an empty source.
            HtmlSource.Html = "<html><body>";
            HtmlSource.Html += string.Format("<img src='{0}'/>", Session.Instance.BirthImage);
            HtmlSource.Html += "</body></html>";
        }

        #region Commmands
        private Command _changeBirthdayCommand;
        public Command ChangeBirthdayCommand
        {
            get
            {
                // The command is created on first read and cached, so every binding gets the same
                // instance.
                return _changeBirthdayCommand ?? (_changeBirthdayCommand = new Command(() => BirthDayPopUpExecute()));
            }
        }
        #endregion

        #region Methods
        private async void BirthDayPopUpExecute()
        {
            // Removes whatever popup is on top of the Rg popup stack, which is the birthday popup
            // while it is showing.
            await PopupNavigation.PopAsync();
        }
        #endregion
    }
}
