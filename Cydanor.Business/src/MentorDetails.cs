/*
 * A reply listing mentors, each a user id and a display name, carried in Data.
 */
using System.Collections.Generic;
using Cydanor.Business.ServiceCenter.Response;

namespace Cydanor.Business
{
    public class MentorDetails
    {
        public int UserId { get; set; }
        public string MentorName { get; set; }
    }
    public class MentorModel: BaseResponse
    {

        public List<MentorDetails> Data { get; set; }

    }
}
