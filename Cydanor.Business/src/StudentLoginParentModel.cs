/*
 * Two replies: a bare object with one ip string that does not derive from BaseResponse, and a
 * profile list giving a user's institute, role, class, section, birth date and contact details.
 */
using System.Collections.Generic;
using Cydanor.Business.ServiceCenter.Response;

namespace Cydanor.Business
{
    public class IPAddressResponse
    {
        public string ip { get; set; }
    }

    public class WebPortalResponce : BaseResponse
    {
        public List<WebPortal> Data { get; set; }
    }

    public class WebPortal
    {
        public int UserId { get; set; }
        public int InstanceId { get; set; }
        public string Name { get; set; }
        public string InstituteName { get; set; }
        public string RoleName { get; set; }
        public string Class { get; set; }
        public string Section { get; set; }
        public string DOB { get; set; }
        public string MobilePhone { get; set; }
        public string Email { get; set; }
        public string RoleNumber { get; set; }
        public string baseURL { get; set; }
    }
}
