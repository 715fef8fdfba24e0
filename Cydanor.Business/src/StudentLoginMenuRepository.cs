/*
 * The menu reply for a user: each entry names an instance, a mobile menu item with its type id,
 * and the URLs it points to, including a base URL and redirect forms.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Cydanor.Business.ServiceCenter.Response;

namespace Cydanor.Business
{
    public class commonResponce : BaseResponse
    {
        public List<Commoncls> Data { get; set; }
    }
    public class Commoncls
    {
        public int InstanceId { get; set; }
        public string InstanceName { get; set; }
        public int UserId { get; set; }
        public int InstanceMobileMenuId { get; set; }
        public int MenuTypeID { get; set; }
        public string MenuName { get; set; }
        public string MenuURL { get; set; }
        public string BaseURL { get; set; }
        public string RedirectURL { get; set; }
        public string RedirectURLWithHash { get; set; }
    }
}
