/*
 * One mobile menu entry for a role, as listed in MenuClassResponse.Data. None of its properties
 * has a JsonProperty attribute, so Newtonsoft binds each by its own name.
 */
namespace Cydanor.Business
{
    public class MenuClass
    {
        public int InstanceMobileMenuId { get; set; }
        public int RoleId { get; set; }
        public int MenuTypeID { get; set; }
        public string RoleName { get; set; }
        public string MenuName { get; set; }
        public string MenuDescription { get; set; }
        public string MenuURL { get; set; }
        public string ImageURL { get; set; }
        public int DisplayOrder { get; set; }
        public int Batch { get; set; }        
    }
}
