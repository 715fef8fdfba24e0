/*
 * Pairs a request naming a class, section, subject, activity and date with the reply listing
 * students, each with a number, details, comments and work date.
 */
using System;
using System.Collections.Generic;

namespace Cydanor.Business.ServiceCenter.Response
{
    public class PostForEachStudentResponse : BaseResponse
    {
        public List<PostForEachStudentDetail> Data { get; set; }
    }

    public class PostForEachStudentDetail
    {
        public int UserId { get; set; }
        public string Name { get; set; }
        public int Number { get; set; }
        public int ActivityID { get; set; }
        public string Details { get; set; }
        public string Comments { get; set; }
        /// <summary>
        /// WorkDate is a DateTime in the reply but a string in the request, so the reply's date
        /// text must parse as a date.
        /// </summary>
        public DateTime WorkDate { get; set; }

    }

    public class PostForEachStudentRequest
    {
        public long id { get; set; }
        public int ClassID { get; set; }
        public int SectionId { get; set; }
        public int SubjectId { get; set; }
        public int ActivityID { get; set; }
        public string WorkDate { get; set; }
    }
}
