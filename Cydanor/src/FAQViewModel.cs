using System;
using System.Collections.ObjectModel;
using Cydanor.Business;
using FactoryLib;

namespace Cydanor
{
    /// <summary>
    /// View model for the FAQ screen: loads the questions once at construction; a tapped question
    /// goes into the session and opens FAQDetailPage, which reads it from there.
    /// </summary>
    public class FAQViewModel : ViewModelBase
    {
        #region Fields

        ObservableCollection<FAQData> faqList;
        bool isListVisible = true;
        FAQData selectedFAQ;

        #endregion

        #region Properties

        public ObservableCollection<FAQData> FAQList
        {
            get { return faqList; }
            set
            {
                faqList = value;
                OnPropertyChanged(nameof(FAQList));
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
        /// A tap trigger, not a held selection: a non-null item opens the detail page, then the
        /// value goes back to null so the same question can be opened again after coming back.
        /// </summary>
        public FAQData SelectedFAQ
        {
            get { return selectedFAQ; }
            set
            {
                if (value != null)
                {
                    OpenDetail(value);
                }
                selectedFAQ = null;
                OnPropertyChanged(nameof(SelectedFAQ));
            }
        }

        #endregion

        #region Constructor

        public FAQViewModel()
        {
            TitleName = "FAQ";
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
                var response = await RepositoryInitiator<IUserRepository>.Instance.GetFAQData();

                // Null Data hides the list without an alert; a non-200 status hides it and shows
                // the server's message.
                if (response.Data != null)
                {
                    if (response.Status == (int)ResponseStatus.Success)
                    {
                        FAQList = new ObservableCollection<FAQData>(response.Data);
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
        /// FAQDetailViewModel reads Session.Instance.SelectedFAQItem in its constructor, so the
        /// item must be stored before the page is created.
        /// </summary>
        void OpenDetail(FAQData item)
        {
            try
            {
                Session.Instance.SelectedFAQItem = item;
                Navigation.Push(ViewFactory.CreatePage<FAQDetailViewModel>());
            }
            catch (Exception ex)
            {
                Logger.SendErrorLog(ex);
            }
        }

        #endregion
    }
}
