/*
 * Holds one circular's id, sender, subject, date and description. The constructor copies its five
 * arguments, in order, into the matching settable properties.
 */
using System;

namespace Cydanor
{
    public class ECircularModel
    {
        public int id { get; set; }
        public string From { get; set; }
        public string Subject { get; set; }
        public DateTime Date { get; set; }
        public string Description { get; set; }

        public ECircularModel(int id, string From, string Subject, DateTime Date, string Description)
        {
            this.id = id;
            this.From = From;
            this.Subject = Subject;
            this.Date = Date;
            this.Description = Description;
        }
    }
}
