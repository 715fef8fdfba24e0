/*
 * Selects how results are shown; Tabular is 0 and is the default.
 */
namespace Cydanor.Business
{
    public enum ResultReportType
    {
        Tabular,
        Graphical
    }
}
