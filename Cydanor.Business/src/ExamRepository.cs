/*
 * Two reply shapes: a list of exams with date, maximum and pass marks, and a list of per-student
 * secured marks for a subject. Both derive from BaseResponse and carry their rows in Data.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Cydanor.Business.ServiceCenter.Response;

namespace Cydanor.Business
{
    public class ExamResponce : BaseResponse
    {
        public List<Exam> Data { get; set; }
    }

    public class Exam
    {
        public int ExamId { get; set; }
        public string ExamName { get; set; }
        public string DateConducted { get; set; }
        /// <summary>
        /// Marks are strings, so any sum or comparison on them needs parsing first.
        /// </summary>
        public string MaxMarks { get; set; }
        public string PassMarks { get; set; }
        /// <summary>
        /// ShowConductedDetails and EnableNext are plain integers; this file gives their values no
        /// meaning.
        /// </summary>
        public int ShowConductedDetails { get; set; }
        public int EnableNext { get; set; }
        public string Message { get; set; }

    }

    public class StudendMarkDetailResponce : BaseResponse
    {
        public List<StudendMarkDetail> Data { get; set; }
    }

    public class StudendMarkDetail
    {
        public int UserId { get; set; }
        public string FirstName { get; set; }
        public string InstanceUserCode { get; set; }
        public string AdmissionNumber { get; set; }
        public int InstanceSubjectId { get; set; }
        /// <summary>
        /// SecuredMarks is a string and is tied to a subject through InstanceSubjectId.
        /// </summary>
        public string SecuredMarks { get; set; }
    }
}
