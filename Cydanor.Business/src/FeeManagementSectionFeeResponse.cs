/*
 * Fee totals per section: SectionFee rows give one section's class name, section name and total,
 * paid and due, and SectionForManagement groups rows with their sums.
 */
using System.Collections.Generic;
using Cydanor.Business.ServiceCenter.Response;

namespace Cydanor.Business
{
    public class FeeManagementSectionFeeResponse : BaseResponse
    {
        public List<SectionForManagement> Data { get; set; }
    }

    public class SectionForManagement
    {
        public List<SectionFee> SectionFee { get; set; }
        public string SumTotal { get; set; }
        public string SumPaid { get; set; }
        public string SumDue { get; set; }
    }

    public class SectionFee
    {
        /// <summary>
        /// The section id is a string here, while SectionClass and
        /// ManageDailyActivityResponse.Section hold it as an int.
        /// </summary>
        public string InstanceSubClassificationId { get; set; }
        public string ClassificationName { get; set; }
        public string SubClassificationName { get; set; }
        public string Total { get; set; }
        public string Paid { get; set; }
        public string Due { get; set; }
    }
}
