/*
 * Shapes a JSON reply of study notes, where NotesResponse adds a Data list of Notes entries to the
 * BaseResponse fields.
 */
using System.Collections.Generic;
using Cydanor.Business.ServiceCenter.Response;

namespace Cydanor.Business
{
    public class NotesResponse : BaseResponse
    {
        public List<Notes> Data { get; set; }
    }

    /// <summary>
    /// Study note entry with its document reference and author.
    /// </summary>
    public class Notes
    {
        public int NotesId { get; set; }
        public string NotesDocument { get; set; }
        public string NotesName { get; set; }
        public string Description { get; set; }
        public string Firstname { get; set; }
        /// <summary>
        /// Holds the creator's id as an int, so the JSON must send a number here.
        /// </summary>
        public int createdBy { get; set; }
    }
}
