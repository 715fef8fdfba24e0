/*
 * Drives a cascading form of class, then section, then subject, then exam. Each list is filled
 * from the previous choice and starts with a placeholder at index 0. The constructor starts
 * LoadData to fetch the user's classes. Each index setter then builds the next list, and choosing
 * a subject fetches exams on the main thread. Every chosen id and name is also written to
 * IDForExamPosting, which ResultPostingViewModel reads after SaveAndNextCommandExecute validates
 * the marks and SaveApi stores them.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Cydanor.Business;
using FactoryLib;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using Cydanor.Business.ServiceCenter.Response;
using Cydanor.Business.ServiceCenter.Request;

namespace Cydanor
{
	public class PaymentPostingViewModel : ViewModelBase
	{
		#region Fields
		/// <summary>
		/// Starts at the current time and returns to it whenever the subject index falls back to 0.
		/// SaveApi reads this field directly.
		/// </summary>
		DateTime conductDate = System.DateTime.Now;

		/// <summary>
		/// ExamList and ExamDropDown hold the same exams in the same order, each with the
		/// placeholder first, so one picker index addresses both.
		/// </summary>
		ObservableCollection<Exam> examList;
		Exam selectedExam;
		ObservableCollection<string> examDropDown;
		int selectedExamIndex;
		/// <summary>
		/// Holds the "Select Class" placeholder that HomeWorkStaffDetails lacks, so its indexes run
		/// one ahead of that collection.
		/// </summary>
		ObservableCollection<string> listClassString;

		private int _SelectedClassIndex;
		HomeWorkStaff _selectedhomeworkClass;

		/// <summary>
		/// A blank SectionStaff placeholder is inserted into this list itself, so section picker
		/// indexes map onto it with no offset.
		/// </summary>
		ObservableCollection<SectionStaff> listSection;
		ObservableCollection<string> listSectionString;
		private int _SectionSelectedIndex;
		SectionStaff _selectedSection;

		ObservableCollection<string> subjectList;
		ObservableCollection<HomeWorkStaff> homeWorkStaffDetails;
		private bool _isSectionEnable;
		private bool _isSubjectEnable;

		/// <summary>
		/// Like ListSection, this list carries its own placeholder at index 0.
		/// </summary>
		ObservableCollection<SubjectStaff> listSubject;
		SectionStaff _selectedSubject;

		ObservableCollection<string> listSubjectString;
		private int _SectionSubjectIndex;
		SubjectStaff _selectedSubjectstaff;

		string maxMark;
		string minMark;
		bool isExamEnabled;

		bool isConductedDateVisible;

		bool enableNext;

		/// <summary>
		/// Starts true; only an exam whose ShowConductedDetails is 2 turns it off.
		/// </summary>
		bool isConductedDateEnable = true;
		#endregion

		#region  Properties
		public ObservableCollection<Exam> ExamList
		{
			get { return examList; }
			set
			{
				examList = value;
				OnPropertyChanged("ExamList");
			}
		}
		public Exam SelectedExam
		{
			get { return selectedExam; }
			set
			{
				selectedExam = value;
				if (SelectedExam != null)
				{
					// These shared values are what the result screen later reads for its exam
					// heading.
					IDForExamPosting.ExamID = SelectedExam.ExamId;
					IDForExamPosting.SelectedExam = SelectedExam.ExamName;
					try
					{
						// The marks are cleared first, so an exam with no configured marks does
						// not keep the previous exam's values.
						MaxMark = "";
						MinMark = "";

						if (!string.IsNullOrEmpty(SelectedExam.MaxMarks))
						{
							MaxMark = SelectedExam.MaxMarks;
						}
						if (!string.IsNullOrEmpty(SelectedExam.PassMarks))
						{
							MinMark = SelectedExam.PassMarks;
						}
						if (!string.IsNullOrEmpty(SelectedExam.DateConducted))
						{
							// Parsed with the current culture. A value that cannot be parsed
							// throws, is logged by the catch, and skips the flag settings below.
							ConductDate = Convert.ToDateTime(SelectedExam.DateConducted);
						}
						// 0 hides the fields and leaves them editable, 1 shows them editable, and
						// 2 shows them read-only. Any other value leaves both flags unchanged.
						// IsConductedDateVisible also decides whether saving demands marks.
						if (Convert.ToInt32(SelectedExam.ShowConductedDetails) == 0)
						{
							IsConductedDateVisible = false;
							IsConductedDateEnable = true;
						}
						else if (Convert.ToInt32(SelectedExam.ShowConductedDetails) == 1)
						{
							IsConductedDateVisible = true;
							IsConductedDateEnable = true;
						}
						else if (Convert.ToInt32(SelectedExam.ShowConductedDetails) == 2)
						{
							IsConductedDateVisible = true;
							IsConductedDateEnable = false;
						}
					}
					catch (Exception ex)
					{
						System.Diagnostics.Debug.Write(ex.Message);
					}
				}
				OnPropertyChanged("SelectedExam");
			}
		}

		public ObservableCollection<string> ExamDropDown
		{
			get { return examDropDown; }
			set
			{
				examDropDown = value;
				OnPropertyChanged("ExamDropDown");

			}
		}
		public int SelectedExamIndex
		{
			get { return selectedExamIndex; }
			set
			{
				// A -1 (no selection) is ignored, so the last valid index is kept.
				if (value == -1)
					return;
				selectedExamIndex = value;
				// Index 0 is the placeholder and selects nothing. Any other index looks up that
				// name in ExamList, so with duplicate names the first match wins.
				if (SelectedExamIndex > 0 && ExamDropDown.Any())
				{
					var selectExam = ExamDropDown.ElementAt(SelectedExamIndex);


					var IsEnableNext = ExamList.Where(x => x.EnableNext == 1).ToList();
					SelectedExam = ExamList.Where(x => x.ExamName == selectExam).FirstOrDefault();
				}
				OnPropertyChanged("SelectedExamIndex");
			}
		}
		public bool EnableNext
		{
			get { return enableNext; }
			set
			{
				enableNext = value;
				OnPropertyChanged("EnableNext");

			}
		}
		public ObservableCollection<string> ListClassString
		{
			get { return listClassString; }
			set
			{
				listClassString = value;
				OnPropertyChanged("ListClassString");
			}
		}

		public int SelectedClassIndex
		{
			get
			{
				return _SelectedClassIndex;
			}
			set
			{
				_SelectedClassIndex = value;
				// Because the placeholder exists only in ListClassString, picker index n maps to
				// HomeWorkStaffDetails[n - 1]; for example, index 1 picks the first class. Index
				// 0, -1, or no loaded classes disables both later pickers.
				if (value > 0 && HomeWorkStaffDetails != null && HomeWorkStaffDetails.Any())
				{
					SelectedHomeWork = HomeWorkStaffDetails.ElementAt(_SelectedClassIndex - 1);
					// BindSectionFromClass resets the section index to 0. The subject picker stays
					// disabled until a section is chosen.
					BindSectionFromClass();
					IsSectionEnable = true;
					IsSubjectEnable = false;
				}
				else
				{
					IsSectionEnable = false;
					IsSubjectEnable = false;
				}

				OnPropertyChanged("SelectedClassIndex");
			}
		}


		public HomeWorkStaff SelectedHomeWork
		{
			get { return _selectedhomeworkClass; }
			set
			{
				_selectedhomeworkClass = value;

				if (SelectedHomeWork != null)
				{
					// Writes the class id and name for the result screen.
					IDForExamPosting.ClassId = SelectedHomeWork.InstanceClassificationId;
					IDForExamPosting.SelectedClass = SelectedHomeWork.ClassificationName;
				}
				OnPropertyChanged("SelectedHomeWork");
			}
		}

		public ObservableCollection<SectionStaff> ListSection
		{
			get { return listSection; }
			set
			{
				listSection = value;
				OnPropertyChanged("ListSection");
			}
		}
		public ObservableCollection<string> ListSectionString
		{
			get { return listSectionString; }
			set
			{
				listSectionString = value;
				OnPropertyChanged("ListSectionString");
			}
		}

		public int SectionSelectedIndex
		{
			get
			{
				return _SectionSelectedIndex;
			}
			set
			{
				if (value == -1)
					return;

				_SectionSelectedIndex = value;

				// No offset here. Index 2 picks ListSection[2], the second real section.
				if (value > 0 && ListSection != null && ListSection.Any())
				{
					SelectedSection = ListSection.ElementAt(_SectionSelectedIndex);
					// Rebuilds the subjects and sets SectionSubjectIndex to 0. That clears the
					// marks, the date and the exam names.
					BindSubjectFromSection();

				}
				OnPropertyChanged("SectionSelectedIndex");
			}
		}

		public SectionStaff SelectedSection
		{
			get { return _selectedSection; }
			set
			{
				_selectedSection = value;
				if (SelectedSection != null)
				{
					// Writes the section id and name for the result screen.
					IDForExamPosting.SectionId = SelectedSection.InstanceSubClassificationId;
					IDForExamPosting.SelectedSection = SelectedSection.SubClassficationName;

				}
				OnPropertyChanged("SelectedSection");
			}
		}
		public ObservableCollection<string> SubjectList
		{
			get { return subjectList; }
			set
			{
				subjectList = value;
				OnPropertyChanged("SubjectList");
			}
		}
		public ObservableCollection<HomeWorkStaff> HomeWorkStaffDetails
		{
			get { return homeWorkStaffDetails; }
			set
			{
				homeWorkStaffDetails = value;
				OnPropertyChanged("HomeWorkStaffDetails");
			}
		}

		public bool IsSectionEnable
		{
			get { return _isSectionEnable; }
			set
			{
				_isSectionEnable = value;
				OnPropertyChanged("IsSectionEnable");
			}
		}

		public bool IsSubjectEnable
		{
			get { return _isSubjectEnable; }
			set
			{
				_isSubjectEnable = value;
				OnPropertyChanged("IsSubjectEnable");
			}
		}
		public ObservableCollection<SubjectStaff> ListSubject
		{
			get { return listSubject; }
			set
			{
				listSubject = value;
				OnPropertyChanged("ListSubject");
			}
		}
		public SectionStaff SelectedSubject
		{
			get { return _selectedSubject; }
			set
			{
				_selectedSubject = value;
				OnPropertyChanged("SelectedSubject");
			}
		}

		public ObservableCollection<string> ListSubjectString
		{
			get { return listSubjectString; }
			set
			{
				listSubjectString = value;
				OnPropertyChanged("ListSubjectString");
			}
		}

		public int SectionSubjectIndex
		{
			get
			{
				return _SectionSubjectIndex;
			}
			set
			{
				_SectionSubjectIndex = value;
				if (SectionSubjectIndex == -1)
					return;
				if (value > 0 && ListSection != null && ListSection.Any())
				{
					IsExamEnabled = true;
					// ListSubject holds its own placeholder, so index 1 picks the first real
					// subject.
					SelectedSubjectforstaff = ListSubject.ElementAt(_SectionSubjectIndex);
					IDForExamPosting.SubjectId = SelectedSubjectforstaff.SubjectId;
					IDForExamPosting.SelectedSubject = SelectedSubjectforstaff.SubjectName;
					// Exams load asynchronously on the UI thread. The result arrives later and
					// sets ExamList and SelectedExamIndex there.
					Device.BeginInvokeOnMainThread(() => { BindExamData(); });
				}
				else
				{
					// Index 0 resets the exam part of the form: marks emptied, date set to now,
					// and exam names cleared in place. A section change therefore always restarts
					// the exam choice.
					IsExamEnabled = false;
					MaxMark = "";
					MinMark = "";
					ConductDate = System.DateTime.Now;
					// ExamDropDown exists only after BindExamData has succeeded at least once.
					if (ExamDropDown != null)
					{
						ExamDropDown.Clear();
					}
				}
				OnPropertyChanged("SectionSubjectIndex");
			}
		}

		public SubjectStaff SelectedSubjectforstaff
		{
			get { return _selectedSubjectstaff; }
			set
			{
				_selectedSubjectstaff = value;
				if (SelectedSubjectforstaff != null)
				{
					IDForExamPosting.SubjectId = SelectedSubjectforstaff.SubjectId;
					IDForExamPosting.SelectedSubject = SelectedSubjectforstaff.SubjectName;
				}
				OnPropertyChanged("SelectedSubjectforstaff");
			}
		}

		public string MaxMark
		{
			get { return maxMark; }
			set
			{
				maxMark = value;
				OnPropertyChanged("MaxMark");
			}
		}
		public string MinMark
		{
			get { return minMark; }
			set
			{
				minMark = value;
				OnPropertyChanged("MinMark");
			}
		}
		public DateTime ConductDate
		{
			get { return conductDate; }
			set
			{
				conductDate = value;
				OnPropertyChanged("ConductDate");
			}
		}
		public bool IsExamEnabled
		{
			get { return isExamEnabled; }
			set
			{
				isExamEnabled = value;
				OnPropertyChanged("IsExamEnabled");
			}
		}
		public bool IsConductedDateVisible
		{
			get { return isConductedDateVisible; }
			set
			{
				isConductedDateVisible = value;
				OnPropertyChanged("IsConductedDateVisible");

			}
		}

		public bool IsConductedDateEnable
		{
			get { return isConductedDateEnable; }
			set
			{
				isConductedDateEnable = value;
				OnPropertyChanged("IsConductedDateEnable");
			}
		}
		#endregion

		#region Constructors
		public PaymentPostingViewModel()
		{
			// LoadData is started but not awaited, so the constructor returns while the classes
			// are still loading.
			LoadData();
			TitleName = "Result Posting";

		}
		#endregion

		#region Command
		Command saveAndNextCommand;

		public Command SaveAndNextCommand
		{
			get
			{
				// Created on first access and then cached, so every binding gets the same Command.
				return saveAndNextCommand ?? (saveAndNextCommand = new Command(() => SaveAndNextCommandExecute()));
			}
		}
		#endregion

		#region Method 

		/// <summary>
		/// Fetches the classes for Session.Instance.UserId. Returning from inside the try still
		/// runs the finally, so the progress dialog is hidden on the offline path and after
		/// swallowed exceptions too.
		/// </summary>
		public async Task LoadData()
		{
			ProgressDialog.ShowProgress("Loading...");

			ObservableCollection<string> tempClassList = new ObservableCollection<string>();
			try
			{
				var connected = NetworkProvider.IsAvailable();
				if (!connected)
				{
					await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
					return;
				}
				HomeWorkStaffGetRequest request = new HomeWorkStaffGetRequest();
				request.UserId = Session.Instance.UserId;

				var response = await RepositoryInitiator<IUserRepository>.Instance.HomeWorkStaffGet(request);
				if (response.Data != null)
				{
					HomeWorkStaffDetails = Logger.ToObservableCollection<HomeWorkStaff>(response.Data);
					if (HomeWorkStaffDetails != null && HomeWorkStaffDetails.Count > 0)
					{

						tempClassList = Logger.ToObservableCollection<string>(HomeWorkStaffDetails.Select(x => x.ClassificationName));
					}
					var selected = response.Data.FirstOrDefault();
					if (selected != null)
					{
						var selectSec = selected.Section.FirstOrDefault();
						if (selectSec != null)
						{
							var selectSub = selectSec.Subject.FirstOrDefault();
						}
					}
				}
				else
				{
					ProgressDialog.HideProgress();
				}

				// The placeholder is added even when response.Data is null. Setting index 0 then
				// disables the section and subject pickers.
				tempClassList.Insert(0, ("Select Class"));
				ListClassString = tempClassList;
				SelectedClassIndex = 0;

			}
			catch (Exception)
			{

			}
			finally
			{
				ProgressDialog.HideProgress();
			}
		}

		/// <summary>
		/// The checks run in order and stop at the first failure, so at most one alert appears. The
		/// user is asked for marks only when IsConductedDateVisible is set. Otherwise empty marks
		/// mean the exam is not configured, and the user is referred to the administrator.
		/// </summary>
		public void SaveAndNextCommandExecute()
		{
			if (SelectedClassIndex == 0)
			{
				Utilities.ShowOkAlert("Please select class.");
				return;
			}
			else if (SectionSelectedIndex == 0)
			{
				Utilities.ShowOkAlert("Please select Section.");
				return;
			}
			else if (SectionSubjectIndex == 0)
			{
				Utilities.ShowOkAlert("Please select subject.");
				return;
			}
			else if (SelectedExamIndex == 0)
			{
				Utilities.ShowOkAlert("Please select Exam.");
				return;
			}
			else if (string.IsNullOrEmpty(MaxMark) && IsConductedDateVisible)
			{
				Utilities.ShowOkAlert("Enter Maximum Marks.");
				return;
			}
			else if (string.IsNullOrEmpty(MinMark) && IsConductedDateVisible)
			{
				Utilities.ShowOkAlert("Enter Pass Marks.");
				return;
			}
			else if (string.IsNullOrEmpty(MinMark) || string.IsNullOrEmpty(MaxMark))
			{
				Utilities.ShowOkAlert("Please contact administrator for exam setting.");
				return;
			}
			else if (!int.TryParse(MinMark, out int minValue) || !int.TryParse(MaxMark, out int maxValue))
			{
				Utilities.ShowOkAlert("Enter valid marks.");
				return;
			}
			else if (minValue > maxValue && IsConductedDateVisible)
			{
				Utilities.ShowOkAlert("Maximum Marks should be greater than Pass Marks.");
				return;
			}
			else if (SelectedExam != null)
			{
				// A non-empty exam Message blocks saving and is shown instead.
				if (SelectedExam != null && string.IsNullOrEmpty(SelectedExam.Message))
				{
					SaveApi();
				}
				else
				{
					Utilities.ShowOkAlert(SelectedExam.Message);
				}
			}
		}

		/// <summary>
		/// Callers cannot await this async void method. Any exception ends in the empty catch
		/// without an alert, including the OverflowException that Convert.ToInt16 raises for marks
		/// above 32767.
		/// </summary>
		public async void SaveApi()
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
				// The date is sent as year-month-day with no zero padding on month or day. The
				// subject id was written to IDForExamPosting when the subject was picked.
				var response = await RepositoryInitiator<IUserRepository>.Instance.ResultSave(SelectedExam.ExamId, IDForExamPosting.SubjectId, (int)Convert.ToInt16(MinMark), (int)Convert.ToInt16(MaxMark), conductDate.ToString("yyyy-M-d"));
				if (response != null)
				{
					ProgressDialog.HideProgress();
					if (response.Status == (int)ResponseStatus.Success)
					{
						// ResultPostingViewModel's constructor reads IDForExamPosting, so those
						// values must already be set here. Statuses other than Success and
						// NotFound show nothing.
						Navigation.Push(ViewFactory.CreatePage<ResultPostingViewModel>());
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
		private void BindSectionFromClass()
		{
			// If SelectedHomeWork is null, the previous ListSection is reused. The names are
			// projected after the placeholder is inserted, so both section lists share indexes.
			if (SelectedHomeWork != null)
			{
				ListSection = new ObservableCollection<SectionStaff>(SelectedHomeWork.Section);

			}
			if (ListSection == null)
			{
				ListSection = new ObservableCollection<SectionStaff>();
			}
			ListSection.Insert(0, new SectionStaff() { SubClassficationName = "Select Section" });
			ListSectionString = Logger.ToObservableCollection<string>(ListSection.Select(x => x.SubClassficationName));
			// Index 0 only records the placeholder and binds no subjects.
			SectionSelectedIndex = 0;
		}

		private void BindSubjectFromSection()
		{
			IsSubjectEnable = true;
			if (SelectedSection != null)
			{
				ListSubject = new ObservableCollection<SubjectStaff>(SelectedSection.Subject);

			}
			if (ListSubject == null)

			{
				ListSubject = new ObservableCollection<SubjectStaff>();
			}
			// The placeholder has SubjectId 0 and keeps ListSubject and ListSubjectString aligned
			// by index.
			ListSubject.Insert(0, new SubjectStaff() { SubjectId = 0, SubjectName = "Select Subject" });
			if (ListSubject != null && ListSubject.Count > 0)
			{
				ListSubjectString = Logger.ToObservableCollection<string>(ListSubject.Select(x => x.SubjectName));
				// Setting index 0 runs the reset branch of SectionSubjectIndex.
				SectionSubjectIndex = 0;

			}
		}

		/// <summary>
		/// On Success with data, replaces both exam lists with fresh collections led by an ExamId 0
		/// placeholder. An empty result leaves the previous lists in place. The progress dialog is
		/// hidden as soon as a response arrives, and again in finally.
		/// </summary>
		public async void BindExamData()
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
				var response = await RepositoryInitiator<IUserRepository>.Instance.GetExamName();
				if (response != null)
				{
					ProgressDialog.HideProgress();
					if (response.Status == (int)ResponseStatus.Success)
					{
						if (response.Data != null && response.Data.Any())
						{
							ExamList = new ObservableCollection<Exam>(response.Data);
							ExamList.Insert(0, new Exam() { ExamId = 0, ExamName = "Select Exam" });
							ExamDropDown = new ObservableCollection<string>(ExamList.Select(x => x.ExamName).ToList());
							// Index 0 selects no exam, so the marks stay empty until the user
							// picks one.
							SelectedExamIndex = 0;
						}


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
}
