/*
 * A record card reply whose ReportCard entries have the same fields as QuestionBank: title,
 * description, document reference and the creator's first name and id.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Cydanor.Business.ServiceCenter.Response;

namespace Cydanor.Business
{
    public class StudentRecordCardResponse : BaseResponse
    {
        public List<ReportCard> Data { get; set; }
    }

    public class ReportCard
    {
        public string QuestionBankTitle { get; set; }
        public string Description { get; set; }
        public string QuestionBankDocument { get; set; }
        public string Firstname { get; set; }
        public int createdBy { get; set; }
    }
}
