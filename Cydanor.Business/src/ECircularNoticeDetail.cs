/*
 * Carries one e-notice or circular as bound from JSON, plus computed read-only properties that are
 * kept out of serialization. Dates and read status arrive as strings and stay unparsed. IsRead and
 * IsDescription turn the raw strings into flags. HtmlDescription and HtmlSubject return the text
 * with each web, ftp or file address wrapped in an HTML anchor, and they leave the stored values
 * untouched.
 */
namespace Cydanor.Business
{
    using System;
    using System.Linq;
    using System.Text.RegularExpressions;

    public class ECircularNoticeDetail
    {
        [Newtonsoft.Json.JsonProperty("InstanceId")]
        public long InstanceId { get; set; }

        [Newtonsoft.Json.JsonProperty("UserId")]
        public long UserId { get; set; }

        [Newtonsoft.Json.JsonProperty("ENoticeId")]
        public long ENoticeId { get; set; }

        [Newtonsoft.Json.JsonProperty("Subject")]
        public string Subject { get; set; }

        [Newtonsoft.Json.JsonProperty("Description")]
        public string Description { get; set; }

        [Newtonsoft.Json.JsonProperty("CategoryName")]
        public string CategoryName { get; set; }

        [Newtonsoft.Json.JsonProperty("CreatedDate")]
        public string CreatedDate { get; set; }

        [Newtonsoft.Json.JsonProperty("StartDate")]
        public string StartDate { get; set; }

        [Newtonsoft.Json.JsonProperty("ExpiryDate")]
        public string ExpiryDate { get; set; }

        [Newtonsoft.Json.JsonProperty("Document")]
        public string Document { get; set; }

        [Newtonsoft.Json.JsonProperty("ReadStatus")]
        public string ReadStatus { get; set; }

        [Newtonsoft.Json.JsonProperty("CreatedMonth")]
        public string CreatedMonth { get; set; }

        [Newtonsoft.Json.JsonProperty("EnableMonth")]
        public string EnableMonth { get; set; }


        [Newtonsoft.Json.JsonIgnore]
        public bool IsRead
        {
            get
            {
                // True only when ReadStatus, trimmed and lower-cased, equals read: " Read " gives
                // true, while "Unread", empty or null give false.
                if (string.IsNullOrWhiteSpace(this.ReadStatus) || this.ReadStatus.Trim().ToLower() != "read")
                {
                    return false;
                }
                return true;
            }
        }


        [Newtonsoft.Json.JsonIgnore]
        public bool IsDescription
        {
            get
            {
                if (string.IsNullOrWhiteSpace(this.Description))
                {
                    return false;
                }
                return true;
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public string HtmlDescription
        {
            get
            {
                // The quick check uses a case-sensitive Contains, so only text holding a lowercase
                // http reaches the regex. Null, empty and all other text come back unchanged.
                if(string.IsNullOrEmpty(this.Description) || ! this.Description.Contains("http"))
                {
                    return this.Description;
                }
                string pattern = @"\b(https?|ftp|file)://[-A-Z0-9+&@#/%?=~_|!:,.;]*[A-Z0-9+&@#/%=~_|]";
                // $0 is the whole match, used both as the href and as the visible link text.
                string destination = "<a href=\"$0\">$0</a>";
                return Regex.Replace(this.Description, pattern, destination, RegexOptions.IgnoreCase);
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public string HtmlSubject
        {
            get
            {
                // Same rule and pattern as HtmlDescription, applied to Subject.
                if (string.IsNullOrEmpty(this.Subject) || !this.Subject.Contains("http"))
                {
                    return this.Subject;
                }
                string pattern = @"\b(https?|ftp|file)://[-A-Z0-9+&@#/%?=~_|!:,.;]*[A-Z0-9+&@#/%=~_|]";
                string destination = "<a href=\"$0\">$0</a>";
                return Regex.Replace(this.Subject, pattern, destination, RegexOptions.IgnoreCase);
            }
        }


    }
}
