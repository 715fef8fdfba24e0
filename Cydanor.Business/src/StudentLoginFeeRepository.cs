/*
 * A reply giving a payment URL for an instance and user; both ids arrive as strings, not ints.
 */
using System.Collections.Generic;
using Cydanor.Business.ServiceCenter.Response;

namespace Cydanor.Business
{
    public class FeePaymentResponce : BaseResponse
    {
        public List<FeePayment> Data { get; set; }
    }

    public class FeePayment
    {
        public string InstanceId { get; set; }
        public string UserId { get; set; }
        public string PaymentURL { get; set; }

    }
}
