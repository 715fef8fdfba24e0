/*
 * Timetable replies: per-day entries each holding periods with time, subject code and mentor, and
 * a class list with its sections for choosing a timetable. JsonProperty attributes fix the key
 * names, so renaming a C# property leaves the JSON key unchanged.
 */
using System.Collections.Generic;
using Cydanor.Business.ServiceCenter.Response;

namespace Cydanor.Business
{
    public class TimeTableManagementResponse : BaseResponse
    {
        [Newtonsoft.Json.JsonProperty("Data")]
        public List<TimeTableManagement> Data { get; set; }
    }

    public class TimeTableManagement
    {
        [Newtonsoft.Json.JsonProperty("Periods")]
        public List<Period> Periods { get; set; }
        [Newtonsoft.Json.JsonProperty("Day")]
        public string Day { get; set; }
        /// <summary>
        /// The JSON key is lowercase dayid while the property is Dayid; the attribute maps one to
        /// the other. The same day id and day name are repeated on each Period.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("dayid")]
        public long Dayid { get; set; }
    }
    
    public class Period
    {
        [Newtonsoft.Json.JsonProperty("dayid")]
        public long Dayid { get; set; }
        [Newtonsoft.Json.JsonProperty("Day")]
        public string Day { get; set; }
        [Newtonsoft.Json.JsonProperty("PeriodName")]
        public string PeriodName { get; set; }
        [Newtonsoft.Json.JsonProperty("Time")]
        public string Time { get; set; }
        [Newtonsoft.Json.JsonProperty("SubjectCode")]
        public string SubjectCode { get; set; }
        [Newtonsoft.Json.JsonProperty("MentorName")]
        public string MentorName { get; set; }
     
    }

    /// <summary>
    /// One section under a class, identified by InstanceSubClassificationId.
    /// </summary>
    public class SectionClass
    {
        public int InstanceSubClassificationId { get; set; }
        public string SubClassficationName { get; set; }
    }

    public class TimeTableManagementClassSection
    {
        public List<SectionClass> Section { get; set; }
        public int InstanceId { get; set; }
        public int InstanceClassificationId { get; set; }
        public string ClassificationName { get; set; }
    }

    /// <summary>
    /// This reply and its class section types carry no JsonProperty attributes, so their keys are
    /// matched by property name.
    /// </summary>
    public class TimeTableManagementClassSectionResponse : BaseResponse
    {

        public List<TimeTableManagementClassSection> Data { get; set; }

    }
}
