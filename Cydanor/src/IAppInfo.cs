/*
 * Platform service giving the screen width, the screen height and a device identifier.
 */
namespace Cydanor
{
    public interface IAppInfo
    {
        double GetScreenWidth();
        double GetScreenHeight();
        string GetUniqueDeviceId();
    }
}
