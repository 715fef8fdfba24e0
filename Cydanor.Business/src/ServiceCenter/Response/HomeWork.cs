/*
 * One homework entry bound from JSON, which also serves as a bindable item through ViewModelBase.
 * Besides the data fields, it carries a DownloadPercent text that raises a change notification on
 * every assignment. It also has IsDocumentAvail, which is true only when DocumentName has
 * non-whitespace text.
 */
namespace Cydanor.Business
{
    using System;

    public class HomeWork : ViewModelBase
    {
        [Newtonsoft.Json.JsonProperty("InstanceId")]
        public long InstanceId { get; set; }

        [Newtonsoft.Json.JsonProperty("Details")]
        public string Details { get; set; }

        [Newtonsoft.Json.JsonProperty("SubjectId")]
        public long SubjectId { get; set; }

        [Newtonsoft.Json.JsonProperty("SubjectName")]
        public string SubjectName { get; set; }

        [Newtonsoft.Json.JsonProperty("UserId")]
        public long UserId { get; set; }

        [Newtonsoft.Json.JsonProperty("InstanceClassificationId")]
        public long InstanceClassificationId { get; set; }

        [Newtonsoft.Json.JsonProperty("InstanceSubClassificationId")]
        public long InstanceSubClassificationId { get; set; }

        [Newtonsoft.Json.JsonProperty("ClassificationName")]
        public string ClassificationName { get; set; }

        [Newtonsoft.Json.JsonProperty("SubClassificationName")]
        public string SubClassificationName { get; set; }

        /// <summary>
        /// Json.NET parses the Date value into a DateTime, and text it cannot parse makes the whole
        /// deserialization fail.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Date")]
        public DateTime Date { get; set; }

        [Newtonsoft.Json.JsonProperty("Subject")]
        public string Subject { get; set; }

        [Newtonsoft.Json.JsonProperty("DocumentName")]
        public string DocumentName { get; set; }

        /// <summary>
        /// Backing store for DownloadPercent. JsonIgnore keeps it out of JSON, and Json.NET also
        /// skips private members by default.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        private string _downloadPercent { get; set; }

        public string DownloadPercent
        {
            get { return this._downloadPercent; }

            set
            {
                this._downloadPercent = value;
                // Raised on every set, even when the value is unchanged, so bound views refresh
                // each time. DownloadPercent itself has no JsonIgnore, so Json.NET reads and
                // writes it as a public property.
                this.OnPropertyChanged("DownloadPercent");
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public bool IsDocumentAvail
        {
            get { return !string.IsNullOrWhiteSpace(this.DocumentName); }
        }
    }
}
