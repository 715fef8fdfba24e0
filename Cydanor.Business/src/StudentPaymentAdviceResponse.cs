/*
 * A payment advice reply whose entries have the same fields as QuestionBank: title, description,
 * document reference and the creator's first name and id.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Cydanor.Business.ServiceCenter.Response;

namespace Cydanor.Business
{
    public class StudentPaymentAdviceResponse : BaseResponse
    {
        public List<PaymentAdvice> Data { get; set; }
    }

    public class PaymentAdvice
    {
        public string QuestionBankTitle { get; set; }
        public string Description { get; set; }
        public string QuestionBankDocument { get; set; }
        public string Firstname { get; set; }
        public int createdBy { get; set; }
    }
}
