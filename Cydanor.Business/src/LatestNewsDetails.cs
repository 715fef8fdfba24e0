/*
 * Holds one news item as read from JSON by Newtonsoft, with read-only helpers marked JsonIgnore
 * that are computed on every get and never serialized. IsRead and IsDescription turn ReadStatus
 * and Description into flags. HtmlDescription and HtmlSubject wrap links in anchor tags, and
 * NewsIcon picks an icon file name from FileType and FileExtension. CreatedBy, FileType and
 * FileExtension carry no JsonProperty attribute, so Newtonsoft binds them by their own names. The
 * numbered FileType1, FileType2, FileExtension1 and FileExtension2 properties do not feed
 * NewsIcon.
 */
namespace Cydanor.Business
{
    using Newtonsoft.Json;
    using System.Text.RegularExpressions;

    public class LatestNewsDetails
    {
        [JsonProperty("InstanceId")]
        public long InstanceId { get; set; }        
        [JsonProperty("UserId")]
        public long UserId { get; set; }        
        [JsonProperty("ENoticeId")]
        public long ENoticeId { get; set; }        
        [JsonProperty("Subject")]
        public string Subject { get; set; }        
        [JsonProperty("Description")]
        public string Description { get; set; }        
        [JsonProperty("CategoryName")]
        public string CategoryName { get; set; }        
        [JsonProperty("CreatedDate")]
        public string CreatedDate { get; set; }        
        [JsonProperty("StartDate")]
        public string StartDate { get; set; }        
        [JsonProperty("ExpiryDate")]
        public string ExpiryDate { get; set; }        
        [JsonProperty("Document")]
        public string Document { get; set; }        
        /// <summary>
        /// DeviceToken and DeviceID are typed object, so any JSON value shape binds to them without
        /// a type conversion.
        /// </summary>
        [JsonProperty("DeviceToken")]
        public object DeviceToken { get; set; }        
        [JsonProperty("DeviceID")]
        public object DeviceID { get; set; }

        [JsonProperty("Document1")]
        public string Document1 { get; set; }

        [JsonProperty("Document2")]
        public string Document2 { get; set; }

        [JsonProperty("FileType1")]
        public int FileType1 { get; set; }

        [JsonProperty("FileType2")]
        public int FileType2 { get; set; }

        [JsonProperty("FileExtension1")]
        public string FileExtension1 { get; set; }

        [JsonProperty("FileExtension2")]
        public string FileExtension2 { get; set; }

        [JsonProperty("ReadStatus")]
        public string ReadStatus { get; set; }

        [JsonProperty("FileName1")]
        public string FileName1 { get; set; }

        [JsonProperty("FileName2")]
        public string FileName2 { get; set; }

        [JsonProperty("FileName3")]
        public string FileName3 { get; set; }

        [JsonProperty("CreatedMonth")]
        public string CreatedMonth { get; set; }

        [JsonProperty("EnableMonth")]
        public string EnableMonth { get; set; }

        [JsonIgnore]
        public bool IsRead
        {
            get
            {
                // True only when ReadStatus, trimmed and lower-cased, equals "read". For example "
                // Read " gives true, while "unread", empty or null give false.
                if(string.IsNullOrWhiteSpace( this.ReadStatus) == false && this.ReadStatus.Trim().ToLower() == "read")
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Gets or sets the created by.
        /// </summary>
        /// <value>
        /// The created by.
        /// </value>
        public string CreatedBy { get; set; }

        /// <summary>
        /// Gets or sets the type of the file.
        /// </summary>
        /// <value>
        /// The type of the file.
        /// </value>
        public int FileType { get; set; }

        /// <summary>
        /// Gets or sets the file extension.
        /// </summary>
        /// <value>
        /// The file extension.
        /// </value>
        public string FileExtension { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is description.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is description; otherwise, <c>false</c>.
        /// </value>
        [JsonIgnore]
        public bool IsDescription
        {
            get
            {
                // False for null, empty or whitespace-only text, so a Description of "   " counts
                // as absent.
                if (string.IsNullOrWhiteSpace(this.Description))
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// Gets the HTML description.
        /// </summary>
        /// <value>
        /// The HTML description.
        /// </value>
        [JsonIgnore]
        public string HtmlDescription
        {
            get
            {
                // The case-sensitive "http" check decides whether the regex runs at all. Null
                // comes back as null, and text whose only links use ftp, file or upper-case HTTP
                // comes back unchanged, even though the pattern below would match them.
                if (this.Description == null || this.Description.Contains("http") == false)
                    return this.Description;
                else
                {
                    Regex urlRx = new Regex(@"\b(https?|ftp|file)://[-A-Z0-9+&@#/%?=~_|!:,.;]*[A-Z0-9+&@#/%=~_|]", RegexOptions.IgnoreCase);

                    string htmlString = urlRx.Replace(this.Description, "<a href=\"$0\">$0</a>");
                    return htmlString;
                }
            }
        }

        /// <summary>
        /// Gets the HTML subject.
        /// </summary>
        /// <value>
        /// The HTML subject.
        /// </value>
        [JsonIgnore]
        public string HtmlSubject
        {
            get
            {
                // Same "http" gate and same link pattern as HtmlDescription, applied to Subject.
                // Unlike HtmlDescription, there is no null test before Contains.
                if (this.Subject.Contains("http") == false)
                    return this.Subject;
                else
                {
                    Regex urlRx = new Regex(@"\b(https?|ftp|file)://[-A-Z0-9+&@#/%?=~_|!:,.;]*[A-Z0-9+&@#/%=~_|]", RegexOptions.IgnoreCase);

                    string htmlString = urlRx.Replace(this.Subject, "<a href=\"$0\">$0</a>");
                    return htmlString;
                }
            }
        }

        /// <summary>
        /// Gets the name of the icon for the attached file.
        /// </summary>
        /// <value>
        /// The icon file name.
        /// </value>
        [JsonIgnore]
        public string NewsIcon
        {
            get
            {
                string path = "";
                // Maps the code in FileType to an icon. 1 gives image, 2 a document icon chosen by
                // extension, 3 music, and 4 and 5 both give video. Any other value, including the
                // int default 0, gives nodocument_icon.png.
                switch (this.FileType)
                {
                    case 3:
                        path = "music_icon.png";
                        break;
                    case 2:
                        // The tests are case-sensitive substring checks taken in the order doc,
                        // pdf, xls. So "docx" gives word.png, "xlsx" gives excel.png, and "PDF"
                        // falls through to document_icon.png.
                        if (this.FileExtension.Contains("doc"))
                            path = "word.png";
                        else if (this.FileExtension.Contains("pdf"))
                            path = "pdf_icon.png";
                        else if (this.FileExtension.Contains("xls"))
                            path = "excel.png";
                        else
                            path = "document_icon.png";
                        break;
                    case 1:
                        path = "image_icon.png";
                        break;
                    case 4:
                        path = "video_icon.png";
                        break;
                    case 5:
                        path = "video_icon.png";
                        break;
                    default:
                        path = "nodocument_icon.png";
                        break;
                }

                return path;
            }
        }
    }
}
