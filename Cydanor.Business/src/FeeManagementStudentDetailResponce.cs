/*
 * One student's fee breakdown by fee type with summed totals, plus a hex colour chosen for showing
 * each due date.
 */
using System.Collections.Generic;
using Cydanor.Business.ServiceCenter.Response;

namespace Cydanor.Business
{
    public class FeeManagementStudentDetailResponce : BaseResponse
    {
        public List<FeeManagementStudentDetail> Data { get; set; }
    }

    public class FeeManagementStudentDetail
    {
        public List<StudentFeeDetail> StudentFee { get; set; }
        public string SumTotal { get; set; }
        public string SumPaid { get; set; }
        public string SumDue { get; set; }
    }

    public class StudentFeeDetail
    {
        public string FeeType { get; set; }
        public string FirstName { get; set; }
        /// <summary>
        /// Total, Paid and Due are ints here, while the summary rows and sums in the other fee
        /// types are strings.
        /// </summary>
        public int Total { get; set; }
        public int Paid { get; set; }
        public int Due { get; set; }
        public string DueDate { get; set; }
        public int Display { get; set; }

        /// <summary>
        /// Green #7ab83a only when DueDate is non-empty and Display is 1; a null or empty DueDate,
        /// or Display of 0, 2 or any other value, gives red #ff0000.
        /// </summary>
        public string DueDateTextColor
        {
            get
            {
                if (!string.IsNullOrEmpty(DueDate))
                {
                    if (Display == 1)
                        return "#7ab83a";
                    else
                        return "#ff0000";
                }
                else
                    return "#ff0000";
            }
        }
    }
}
