/*
 * The values equal HTTP status codes 200 and 404, so an integer code converts directly; any other
 * integer gives an unnamed value.
 */
namespace Cydanor.Business
{
    public enum ResponseStatus
    {
        Success = 200,
        NotFound = 404
    }
}
