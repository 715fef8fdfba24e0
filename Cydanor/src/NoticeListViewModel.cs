/*
 * Shows the list of posted notices and opens the notice create page, either blank for a new notice
 * or for a chosen notice, passing that choice through Session.Instance.ViewPostNotice. LoadData is
 * public and is not called by the constructor, so the page must call it to fill ENoticeList. Both
 * commands are created on first access and the same instance is returned afterwards.
 */
using Cydanor.Business;
using FactoryLib;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Cydanor
{
	public class NoticeListViewModel : ViewModelBase
	{
		private ObservableCollection<ManageENotice> eNoticeList;
		public ObservableCollection<ManageENotice> ENoticeList
		{
			get { return eNoticeList; }
			set { eNoticeList = value; OnPropertyChanged(nameof(ENoticeList)); }
		}

		public NoticeListViewModel()
        {
			this.TitleName = "Notice";
		}

		private Command _viewENoticeDetailCommand;
		public Command ViewENoticeDetailCommand
		{
			get
			{
				// The command parameter is passed through unchecked; ViewENoticeDetail does the
				// type check.
				return _viewENoticeDetailCommand ?? (_viewENoticeDetailCommand = new Command(obj =>
				{
					ViewENoticeDetail(obj);	
				}));
			}
		}

		private Command _createNoticeCommand;
		public Command CreateNoticeCommand
		{
			get
			{
				return _createNoticeCommand ?? (_createNoticeCommand = new Command(() =>
				{
					Session.Instance.ViewPostNotice = null;
					Navigation.Push(ViewFactory.CreatePage<NoticeCreateViewModel>());
				}));
			}
		}

		public async Task LoadData()
        {
			try
			{
				if (NetworkProvider.IsAvailable() == false)
				{
					await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
					return;
				}
				ProgressDialog.ShowProgress("Loading...");

				var response = await RepositoryInitiator<IUserRepository>.Instance.GetPostNoticeList();
				// A null response or null Data leaves ENoticeList as it was; the dialog is still
				// hidden in finally.
				if (response != null && response.Data != null)
				{
					ENoticeList = Logger.ToObservableCollection(response.Data);
				}
				else
				{
					ProgressDialog.HideProgress();
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				ProgressDialog.HideProgress();
			}
		}

		private void ViewENoticeDetail(object obj)
        {
			// GetType().Equals compares the exact type, so null, other types and subclasses of
			// ManageENotice are ignored without navigating.
			if (obj != null && obj.GetType().Equals(typeof(ManageENotice)))
            {
				// The create page reads the chosen notice from the session; CreateNoticeCommand
				// clears it for a new notice.
				Session.Instance.ViewPostNotice = obj as ManageENotice;
				Navigation.Push(ViewFactory.CreatePage<NoticeCreateViewModel>());
			}
		}
	}
}
