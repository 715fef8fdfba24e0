/*
 * Two replies for a student: virtual class links whose time check picks a display colour, and
 * recorded videos with their type, subject and month. The colour uses Xamarin.Forms Color and is
 * kept out of JSON.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Xamarin.Forms;
using Cydanor.Business.ServiceCenter.Response;

namespace Cydanor.Business
{
    public class VirtualClassResponce : BaseResponse
    {
        public List<VirtualClass> Data { get; set; }
    }

    public class VirtualClass
    {
        public int VirtualClassId { get; set; }
        public string LinkName { get; set; }
        public int UserId { get; set; }
        public string LinkURL { get; set; }
        public int TimeCheck { get; set; }
        public string StartDate { get; set; }
        public string SubjectName { get; set; }
        public string Description { get; set; }
        public string Status { get; set; }
        public int TimetabledetailsId { get; set; }

        /// <summary>
        /// JsonIgnore keeps this computed colour out of serialization, so it is neither written nor
        /// read from JSON.
        /// </summary>
        [JsonIgnore]
        public Color IsTimeCheck
        {
            get
            {
                // Only TimeCheck equal to 1 gives Blue; 0, 2 or any other value gives Black.
                if (TimeCheck == 1)
                    return Color.Blue;
                else
                    return Color.Black;
            }
        }
    }

    public class WebinarPageResponce : BaseResponse
    {
        public List<Webinarcls> Data { get; set; }
    }

    public class Webinarcls
    {
        public int VideoId { get; set; }
        public int VideoTypeID { get; set; }
        /// <summary>
        /// VideoCodeplay and VideoCodechat are strings kept as received; nothing here builds
        /// anything from them.
        /// </summary>
        public string VideoCodeplay { get; set; }
        public string Title { get; set; }
        public string SubjectName { get; set; }
        public int SubjectId { get; set; }
        public string VideoCodechat { get; set; }
        public string VideoTypename { get; set; }
        public string MonthName { get; set; }
    }
}
