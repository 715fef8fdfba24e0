/*
 * A reply listing comments on a user: each gives the user's first name, who commented, the text
 * and a date string.
 */
using System.Collections.Generic;
using Cydanor.Business.ServiceCenter.Response;

namespace Cydanor.Business
{
    public class UserCommentResponce : BaseResponse
    {
        public List<UserComment> Data { get; set; }
    }

    public class UserComment
    {
        public string FirstName { get; set; }
        public string CommentsBy { get; set; }
        public string Comments { get; set; }
        public string Date { get; set; }
    }
}
