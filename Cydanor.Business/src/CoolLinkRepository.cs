/*
 * Shape of a link list reply: a BaseResponse subclass whose Data holds CoolLink entries, each a
 * named URL with a description, a subject and display dates.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Cydanor.Business.ServiceCenter.Response;

namespace Cydanor.Business
{
    public class CoolLinkResponce : BaseResponse
    {
        public List<CoolLink> Data { get; set; }
    }

    public class CoolLink
    {
        public int CoollinkId { get; set; }
        public string LinkName { get; set; }
        public string LinkURL { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// All three dates are strings as received; nothing here parses or compares them.
        /// </summary>
        public string StartDate { get; set; }
        public string DisplayUntil { get; set; }
        public string CreatedDate { get; set; }
        public string Subject { get; set; }
    }

}
