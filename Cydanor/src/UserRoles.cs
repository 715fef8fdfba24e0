namespace Cydanor
{
    /// <summary>
    /// Session.Role values: the driver is 5.
    /// </summary>
    public enum UserRoles
    {
        Parent = 1,
        Driver = 5
    }
}
