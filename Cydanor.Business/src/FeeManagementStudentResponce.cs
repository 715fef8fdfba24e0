/*
 * A list of students with roll number, phone, class and fee totals, grouped with summed total,
 * paid and due.
 */
using System.Collections.Generic;
using Cydanor.Business.ServiceCenter.Response;

namespace Cydanor.Business
{
    public class FeeManagementStudentResponce : BaseResponse
    {
        public List<StudentFeeForManagement> Data { get; set; }
    }

    public class StudentFeeForManagement
    {
        public List<StudentFee> StudentFee { get; set; }
        public string SumTotal { get; set; }
        public string SumPaid { get; set; }
        public string SumDue { get; set; }
    }

    public class StudentFee
    {
        /// <summary>
        /// UserId identifies the student; the amounts stay strings as received.
        /// </summary>
        public int UserId { get; set; }
        public string FirstName { get; set; }
        public string RollNo { get; set; }
        public string MobilePhone { get; set; }
        public string ClassificationName { get; set; }
        public string Total { get; set; }
        public string Paid { get; set; }
        public string Due { get; set; }
    }
}
