/*
 * Daily activity replies as a nested tree: each class holds sections, each section its subjects
 * for a date, and each subject its activities. The nested types live inside the response, so
 * outside code names them as ManageDailyActivityResponse.Section and so on.
 * PostforallstudentResponse adds nothing to BaseResponse.
 */
using System.Collections.Generic;

namespace Cydanor.Business.ServiceCenter.Response
{
    public class ManageDailyActivityResponse : BaseResponse
    {
        public List<ManageDailyActivityData> Data { get; set; }

        public class Activity
        {
            public int ActivityId { get; set; }
            public string ActivityName { get; set; }
            public string Description { get; set; }
        }

        public class Subject
        {
            public List<Activity> Activity { get; set; }
            public int SubjectId { get; set; }
            public string SubjectName { get; set; }
            public string Date { get; set; }
            /// <summary>
            /// Description is typed object, so it takes whatever value kind the reply holds;
            /// callers must check its runtime type before use.
            /// </summary>
            public object Description { get; set; }
        }

        public class Section
        {
            public List<Subject> Subject { get; set; }
            public int InstanceSubClassificationId { get; set; }
            public string SubClassficationName { get; set; }
        }

        public class ManageDailyActivityData
        {
            public List<Section> Section { get; set; }
            public int UserId { get; set; }
            public int InstanceId { get; set; }
            public int InstanceClassificationId { get; set; }
            public string ClassificationName { get; set; }
        }
    }

    public class PostforallstudentResponse : BaseResponse
    {
    }
}
