/*
 * A reply of question and answer pairs, each tagged with the institute instance it belongs to.
 */
using System.Collections.Generic;
using Cydanor.Business.ServiceCenter.Response;
namespace Cydanor.Business
{
    public class FAQResponce : BaseResponse
    {
        public List<FAQData> Data { get; set; }
    }

    public class FAQData
    {
        public int InstanceId { get; set; }
        public string Question { get; set; }
        public string Answer { get; set; }

    }
}
