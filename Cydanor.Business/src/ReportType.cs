/*
 * Selects the report period; Today is 0 and is the default value.
 */
namespace Cydanor.Business
{
    public enum ReportType
    {
        Today,
        Summary
    }
}
