

/*
 * A language choice, given by a display Name and its Tag.
 */
namespace Cydanor.Business
{
	public class LanguageModel
	{
		public string Name { get; set; }
		public string Tag { get; set; }
	}
}
