/*
 * Question bank reply: each entry has a title, description, document reference and the first name
 * and id of its creator.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Cydanor.Business.ServiceCenter.Response;


namespace Cydanor.Business
{
    public class QuestionBankResponse : BaseResponse
    {
        public List<QuestionBank> Data { get; set; }
    }

    public class QuestionBank
    {
        public string QuestionBankTitle { get; set; }
        public string Description { get; set; }
        public string QuestionBankDocument { get; set; }
        public string Firstname { get; set; }
        public int createdBy { get; set; }
    }
}
