/*
 * Fee totals per class: each ClassFee gives one class's total, paid and due, and ListClassFee
 * pairs such rows with summed figures.
 */
using System.Collections.Generic;
using Cydanor.Business.ServiceCenter.Response;

namespace Cydanor.Business
{
    public class ClassFee
    {
        public int InstanceClassificationId { get; set; }
        public string ClassificationName { get; set; }
        public string Total { get; set; }
        public string Paid { get; set; }
        public string Due { get; set; }
    }

    public class ListClassFee
    {
        public List<ClassFee> ClassFee { get; set; }
        /// <summary>
        /// The sums arrive as strings next to the rows; nothing here computes them from ClassFee.
        /// </summary>
        public string SumTotal { get; set; }
        public string SumPaid { get; set; }
        public string SumDue { get; set; }
    }

    public class FeeManagementClassFeeResponse : BaseResponse
    {
        public List<ListClassFee> Data { get; set; }
    }
}
