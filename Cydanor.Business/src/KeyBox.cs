/*
 * Names the stored settings keys; as C# enum members they hold the values 0 to 4 in the order
 * listed.
 */
namespace Cydanor.Business
{
	public enum KeyBox
	{
		UserEmail,
		Password,
		IsRememberMe,
		IsLogIN,
		IsAppLaunchingFirstTime
	}
}
