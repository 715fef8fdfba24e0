namespace Cydanor.Business
{
	public enum RoleType
	{
		/// <summary>
		/// Counting starts at 1, so Teacher is 2 and Both is 3, while default(RoleType) is 0, which
		/// no member names.
		/// </summary>
		Parent = 1,
		Teacher,
		Both
	}
}
