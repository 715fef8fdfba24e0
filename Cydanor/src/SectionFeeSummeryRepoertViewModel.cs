/*
 * View model for a fee summary report of the class held in Session.Instance.objSelectStd. Its
 * constructor sets the title and starts BindData. BindData checks the network, fetches the class's
 * section fees for IDForFeeManagement.AcaId, and fills the list and three totals from the first
 * returned entry. ViewCommand stores the chosen section in the session and opens the student fee
 * summary page, which reads it from there.
 */
using Cydanor.Business;
using FactoryLib;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace Cydanor
{
    public class SectionFeeSummeryRepoertViewModel : ViewModelBase
    {
        ObservableCollection<SectionFee> sectionFeeList;
        public ObservableCollection<SectionFee> SectionFeeList
        {
            get { return sectionFeeList; }

            set
            {
                sectionFeeList = value;
                OnPropertyChanged("SectionFeeList");
            }
        }

        /// <summary>
        /// This initializer runs before the constructor body, so a selected student must already be
        /// in the session when this view model is created.
        /// </summary>
        string className = "  Class - " + Session.Instance.objSelectStd.ClassificationName + "  ";
		public string ClassName
		 {
			get { return className; }
			set
			{
				className = value;
				OnPropertyChanged("ClassName");
			}
		}
	

        

        string sumTotal;
        public string SumTotal
        {
            get { return sumTotal; }
            set
            {
                sumTotal = value;
                OnPropertyChanged("SumTotal");
            }
        }

        string sumPaid;
        public string SumPaid
        {
            get { return sumPaid; }
            set
            {
                sumPaid = value;
                OnPropertyChanged("SumPaid");
            }
        }

        string sumDue;
        public string SumDue
        {
            get { return sumDue; }
            set
            {
                sumDue = value;
                OnPropertyChanged("SumDue");
            }
        }

        public SectionFeeSummeryRepoertViewModel()
        {
            TitleName = "Fee Summary Report";
            // BindData is async void, so the constructor returns before the data arrives; the
            // property setters later raise change notifications to update bound views.
            BindData();
        }

        Command viewCommand;

        public Command ViewCommand
        {
            get
            {
                // Created on first access and reused afterwards, so bindings always get the same
                // command instance.
                return viewCommand ?? (viewCommand = new Command((obj) => ViewCommandExecute(obj)));
            }
        }


        /// <summary>
        /// Loads the section fee summary of the selected class
        /// </summary>
        public async void BindData()
        {
            try
            {
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    // This return still runs the finally block, so HideProgress is called even
                    // though no progress dialog was shown.
                    return;
                }

                ProgressDialog.ShowProgress("Loading...");

                FeeManagementSectionFeeResponse response = await RepositoryInitiator<IUserRepository>.Instance.GetSectionList(Session.Instance.objSelectStd.InstanceClassificationId, IDForFeeManagement.AcaId);
                // Null or empty Data leaves the list and totals at their previous values, which
                // are null on first load.
                if (response.Data != null && response.Data.Count > 0)
                {
                    SectionFeeList = new ObservableCollection<SectionFee>(response.Data.FirstOrDefault().SectionFee);
                    SumTotal = response.Data.FirstOrDefault().SumTotal;
                    SumDue = response.Data.FirstOrDefault().SumDue;
                    SumPaid = response.Data.FirstOrDefault().SumPaid;
                }


            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown; because the method is async void, no
                // caller could observe it.
                Logger.SendErrorLog(ex);
            }
            finally
            {
                ProgressDialog.HideProgress();
            }
        }

        /// <summary>
        /// Execute the ViewCommand command
        /// </summary>
        /// <param name="obj"></param>
        public void ViewCommandExecute(object obj)
        {
            try {
                // If the parameter is not a SectionFee, this stores null and navigation still
                // proceeds.
                Session.Instance.SelectedSectionForManagement = obj as SectionFee;
                Navigation.Push(ViewFactory.CreatePage<StudenFeeSummeryReportViewModel>());
            }
            catch (Exception ex) {
                Logger.SendErrorLog(ex);
            }
        }
    }
}
