/*
 * Turns objects into strings via Convert.ToString and applies the abstract string Matches.
 */
namespace App
{
	public abstract class TextFilter : ObjectFilter
	{
		#region Methods

		public abstract bool Matches(string item);

		public override bool Matches(object item)
		{
			return Matches(System.Convert.ToString(item));
		}

		#endregion
	}
}
