/*
 * Names the management report kinds; Attendance is 0 and is the default.
 */
namespace Cydanor.Business
{
    public enum ReportManagementType
    {
        Attendance,
        Result
    }
}
