/*
 * Defines the shapes for exam results. ResultFullResponse nests classes, then their sections, then
 * each section's exams and students, and JsonProperty maps the keys Exams, Student and Section to
 * the list properties. StudentExamResultResponse returns one ExamDetail per exam, and its Results
 * key fills an observable list of marks, grade and points per subject.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Cydanor.Business.ServiceCenter.Response;

namespace Cydanor.Business
{
	public class ResultExams
	{
		public string ExamId { get; set; }
		public string ExamName { get; set; }
	}

	public class ResultSection
	{
		[JsonProperty("Exams")]
		public List<ResultExams> ExamList { get; set; }

		[JsonProperty("Student")]
		public List<Student> StudentList { get; set; }

		public string InstanceSubClassificationId { get; set; }

		public string SubClassficationName { get; set; }

	}

	public class ResultClass
	{

		[JsonProperty("Section")]
		public List<ResultSection> SectionList { get; set; }

		public string InstanceId { get; set; }
		public string InstanceClassificationId { get; set; }
		public string ClassificationName { get; set; }
	}

	public class ResultFullResponse : BaseResponse
	{
		public List<ResultClass> Data { get; set; }
	}

	public class StudentExamResultResponse : BaseResponse
	{
		public List<ExamDetail> Data { get; set; }
	}
	public class ExamDetail : ViewModelBase
	{
		/// <summary>
		/// The attribute sits on the public field, so Json.NET writes Results straight into it and
		/// bypasses the setter. No change notification fires during deserialisation, while later
		/// assignments through SubjectList do raise one. Serialising writes the list under both
		/// Results and SubjectList.
		/// </summary>
		[JsonProperty("Results")]
		public System.Collections.ObjectModel.ObservableCollection<SubjectResult> subjectList;
		public System.Collections.ObjectModel.ObservableCollection<SubjectResult> SubjectList
		{
			get { return subjectList; }
			set { subjectList = value; OnPropertyChanged("SubjectList"); }
		}
		public string InstanceId { get; set; }
		public string UserID { get; set; }
		public string ExamID { get; set; }
		public string ExamName { get; set; }
		public int DisplayOrder { get; set; }
		public string Comments { get; set; }
	}

	public class SubjectResult
	{
		public string ExamID { get; set; }
		public string Subject { get; set; }
		public string Marks { get; set; }
		public string Grade { get; set; }
		public string Points { get; set; }
	}
}
