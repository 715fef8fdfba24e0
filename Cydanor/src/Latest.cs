/*
 * Plain data holder pairing a subject and description with a visibility flag.
 */
namespace Cydanor
{
    public class Latest
    {
        public Latest()
        {
        }
        public  string Subject { get; set; }
        public  string Description { get; set; }
        public bool IsVisible { get; set; }
    }
}
