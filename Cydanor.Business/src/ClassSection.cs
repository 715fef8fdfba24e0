/*
 * Groups a class's sections, as SectionofClass items, with the user, instance and class
 * identifiers they sit under.
 */
using System.Collections.Generic;


namespace Cydanor.Business
{
    public class ClassSection
    {
        public List<SectionofClass> Section { get; set; }
        public int UserId { get; set; }
        public int InstanceId { get; set; }
        public int InstanceClassificationId { get; set; }
        public string ClassificationName { get; set; }
    }
}
