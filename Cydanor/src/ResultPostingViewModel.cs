/*
 * Lists the students for the class, section, subject and exam chosen on the posting screen, and
 * posts their entered marks. The constructor builds its headings from IDForExamPosting and starts
 * BindData to load the mark list. SaveCommandExecute serializes each student's id and marks to
 * JSON and, on success, opens a new PaymentPostingViewModel page.
 */
using System;
using System.Collections.Generic;
using Cydanor.Business;
using FactoryLib;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Cydanor
{
	public class ResultPostingViewModel : ViewModelBase
	{
		#region Fields
		ObservableCollection<StudendMarkDetail> studenList;


		string classSection;
		string examText;
		string subjectExam;
		int listHeight;
		#endregion

		#region  Properties

		public ObservableCollection<StudendMarkDetail> StudentList
		{
			get { return studenList; }
			set
			{
				studenList = value;
				OnPropertyChanged("StudentList");
			}
		}
		public string ClassSection
		{
			get { return classSection; }
			set
			{
				classSection = value;
				OnPropertyChanged("ClassSection");
			}
		}
		public string ExamText
		{
			get { return examText; }
			set
			{
				examText = value;
				OnPropertyChanged("ExamText");
			}
		}
		public string SubjectExam
		{
			get { return subjectExam; }
			set
			{
				subjectExam = value;
				OnPropertyChanged("SubjectExam");
			}
		}

		public int ListHeight
		{
			get { return listHeight; }
			set
			{
				listHeight = value;
				OnPropertyChanged("ListHeight");

			}
		}

		#endregion

		#region Constructors
		public ResultPostingViewModel()
		{
			TitleName = "Result Posting";
			// The fields are set directly, without change notification, before any binding reads
			// them; for example, class "5" and section "A" give "5 - A".
			classSection = IDForExamPosting.SelectedClass + " - " + IDForExamPosting.SelectedSection;
			SubjectExam = IDForExamPosting.SelectedSubject;
			examText = IDForExamPosting.SelectedExam;
			BindData();

		}
		#endregion

		#region Command
		Command saveCommand;

		public Command SaveCommand
		{
			get
			{
				return saveCommand ?? new Command((obj) => SaveCommandExecute(obj));
			}
		}
		#endregion

		#region Method 

		public async void SaveCommandExecute(object buttonPress)
		{
			// The command parameter is converted to a short and passed unchanged as
			// PostResultPosting's second argument. A null parameter becomes 0.
			int buttonBackColor = Convert.ToInt16(buttonPress);
			if (StudentList == null)
			{
				return;
			}
			List<ExamMark> markList = new List<ExamMark>();
			foreach (StudendMarkDetail items in StudentList)
			{
				
				ExamMark exm = new ExamMark();
				exm.Id = items.UserId.ToString();
				// Students with no marks are still sent, with an empty string; for example, the
				// output is [{"Id":"17","SM":"45"},{"Id":"18","SM":""}].
				if (string.IsNullOrEmpty(items.SecuredMarks))
				{
					exm.SM =string.Empty;
				}
				else
				{
					exm.SM = items.SecuredMarks;
				}
				markList.Add(exm);
			}
			var Jsondata = JsonConvert.SerializeObject(markList);
			var response = await RepositoryInitiator<IUserRepository>.Instance.PostResultPosting(Jsondata, buttonBackColor);
			if (response != null)
			{
				// Status 303 or 0 only shows the message and stays on the page. Statuses other
				// than these and Success show nothing.
				if (response.Status == 303 || response.Status == 0)
				{
					Utilities.ShowOkAlert(response.Message);
				}
				else if (response.Status == (int)ResponseStatus.Success)
				{
					// The alert is awaited, so navigation happens only after the user dismisses
					// it.
					await Utilities.ShowOkAlertAsync(response.Message);
					Navigation.Push(ViewFactory.CreatePage<PaymentPostingViewModel>());
				}
			}
		}

		public async void BindData()
		{
			try
			{
				var connected = NetworkProvider.IsAvailable();
				if (!connected)
				{
					await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
					return;
				}
				ProgressDialog.ShowProgress("Loading...");
				var response = await RepositoryInitiator<IUserRepository>.Instance.GetStudendMarkList();
				if (response != null)
				{
					ProgressDialog.HideProgress();
					if (response.Status == (int)ResponseStatus.Success)
					{
						StudentList = new ObservableCollection<StudendMarkDetail>(response.Data);
						// Each row is given 80 units, so 12 students make the list 960 tall.
						ListHeight = studenList.Count * 80;
					}
					else if (response.Status == (int)ResponseStatus.NotFound)
					{
						if (!Helpers.IsEmpty(response.Message))
						{
							Utilities.ShowOkAlert(response.Message);
						}
					}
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
		#endregion

	}

	/// <summary>
	/// One entry of the JSON sent by SaveCommandExecute; the property names become the JSON keys.
	/// </summary>
	public class ExamMark
	{
		public string Id { get; set; }
		public string SM { get; set; }
	}
}
