/*
 * Homework entries per subject and date, with two read-only helpers for display: padded details
 * text and whether a document name is present.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Cydanor.Business.ServiceCenter.Response;

namespace Cydanor.Business
{
    public class SubjectHomeworkResponce : BaseResponse
    {
        public List<SubjectHomework> Data { get; set; }
    }

    public class SubjectHomework
    {
        public int InstanceId { get; set; }
        public string Details { get; set; }
        public int SubjectId { get; set; }
        public string SubjectName { get; set; }
        public int UserId { get; set; }
        public int InstanceClassificationId { get; set; }
        public int InstanceSubClassificationId { get; set; }
        /// <summary>
        /// ClassificationName, SubClassificationName and Subject are object, so they take whatever
        /// value kind the reply holds.
        /// </summary>
        public object ClassificationName { get; set; }
        public object SubClassificationName { get; set; }
        public DateTime Date { get; set; }
        public object Subject { get; set; }
        public string Homework { get; set; }
        public string DocumentName { get; set; }

        /// <summary>
        /// Non-empty Details is wrapped as newline, space, text, space, newline, so "Read ch. 3"
        /// becomes "\n Read ch. 3 \n"; null or empty Details gives an empty string.
        /// </summary>
        public string HomeworkDetails
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Details))
                    return "\n " + this.Details + " \n";
                else
                    return string.Empty;

            }
        }

        /// <summary>
        /// True exactly when DocumentName is neither null nor empty.
        /// </summary>
        public bool IsDocumentName
        {
            get
            {
                if (!string.IsNullOrEmpty(DocumentName))
                    return true;
                else
                    return false;
            }
        }
    }
}
