namespace Cydanor
{
    /// <summary>
    /// The Type sent with the device details: 1 when the user logs in.
    /// </summary>
    public enum DeviceInfoApiType
    {
        Login = 1,
        Logout
    }
}
