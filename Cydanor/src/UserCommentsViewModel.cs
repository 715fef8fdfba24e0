/*
 * Loads user comments from the user repository when constructed and exposes them for binding.
 * GetPaymentURL copies the first comment's text, author, first name and date into single
 * properties. It also wraps the whole returned list in a new UserComments collection. The title is
 * a fixed string.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Net;
using System.Collections.ObjectModel;

using Xamarin.Forms;
using Xamarin.Essentials;

using Cydanor.Business;
using FactoryLib;
using Plugin.Geolocator;

namespace Cydanor
{
    public class UserCommentsViewModel : ViewModelBase
    {
        #region variable
        string comments;
        string firstName;
        string commentsby;
        string date;
        private ObservableCollection<UserComment> _userComments;

        public string Comments
        {
            get { return comments; }
            set
            {
                comments = value;
                OnPropertyChanged("Comments");
            }
        }

        public string FirstName
        {
            get { return firstName; }
            set
            {
                firstName = value;
                OnPropertyChanged("FirstName");
            }
        }

        public string CommentsBy
        {
            get { return commentsby; }
            set
            {
                commentsby = value;
                OnPropertyChanged("CommentsBy");
            }
        }

        public string Date
        {
            get { return date; }
            set
            {
                date = value;
                OnPropertyChanged("Date");
            }
        }

        /// <summary>
        /// The collection is replaced whole rather than changed in place, so this setter's
        /// notification is what refreshes bound lists.
        /// </summary>
        public ObservableCollection<UserComment> UserComments
        {
            get
            {
                return _userComments;
            }

            set
            {
                _userComments = value;
                OnPropertyChanged("UserComments");
            }
        }

        #endregion

        public UserCommentsViewModel ()
        {
            // Not awaited: the constructor carries on and sets TitleName once the call reaches its
            // first pending await, and the properties are filled in later.
            GetPaymentURL ();
            TitleName = "User Comments";
        }

        /// <summary>
        /// Fetches comments through GetUserCommentsURL. When offline it shows an alert and returns,
        /// and the finally block still calls HideProgress. Errors are logged and swallowed, because
        /// no caller can await an async void method.
        /// </summary>
        public async void GetPaymentURL()
        {
            try
            {
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }

                ProgressDialog.ShowProgress("Loading...");
                var response = await RepositoryInitiator<IUserRepository>.Instance.GetUserCommentsURL();
                if (response != null)
                {
                    // A non-200 status or an empty list leaves every property at its earlier
                    // value, which is null on the first load.
                    if (response.Status == (int)HttpStatusCode.OK && response.Data != null && response.Data.Count > 0)
                    {

                        // The first item feeds the single-value properties: for a list of three
                        // comments, these show the first one and UserComments holds all three.
                        Comments = response.Data.FirstOrDefault().Comments;
                        CommentsBy = response.Data.FirstOrDefault().CommentsBy;
                        FirstName = response.Data.FirstOrDefault().FirstName;
                        Date = response.Data.FirstOrDefault().Date;
                        List<UserComment> collection = response.Data;
                        // The ObservableCollection constructor copies the list's items, so later
                        // changes to response.Data do not reach UserComments.
                        UserComments = new ObservableCollection<UserComment>(collection);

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
    }
}
