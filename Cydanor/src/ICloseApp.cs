/*
 * Platform service whose one method closes the running app.
 */
namespace Cydanor
{
    public interface ICloseApp
    {
        void CloseApp();
    }
}
