/*
 * Selects which repository kind is used; Mock is 0, so an unset value means Mock.
 */
namespace Cydanor.Business
{
	public enum RepositoryType
	{
		Mock,
		Real
	}
}
