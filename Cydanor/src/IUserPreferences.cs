/*
 * Platform store of string preferences, read and written by key.
 */
namespace Cydanor
{
    public interface IUserPreferences
    {
        string GetString(string key);
        void SetString(string key, string value);
    }
}
