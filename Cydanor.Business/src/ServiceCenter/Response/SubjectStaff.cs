/*
 * Subject entry with no JsonProperty attributes, so Json.NET binds each property by its own name.
 * Date stays a string.
 */
namespace Cydanor.Business.ServiceCenter.Response
{
    public class SubjectStaff
    {
        public int SubjectId { get; set; }
        public string SubjectName { get; set; }
        public string Date { get; set; }
        public string Description { get; set; }
    }
}
