/*
 * Matches an object by calling the Predicate delegate and returning its result unchanged.
 */
namespace App
{
	public sealed class PredicateFilter : ObjectFilter
	{
		#region Properties

		private System.Predicate<object> _predicate;
		public System.Predicate<object> Predicate
		{
			get { return _predicate; }
			set { _predicate = value; }
		}

		#endregion

		#region Methods

		public override bool Matches(object item)
		{
			// Throws when Predicate was never assigned or was set to null.
			if (_predicate == null)
			{
				throw new System.NullReferenceException("FilterDelegate can't be null");
			}

			return (_predicate(item));
		}

		#endregion
	}
}
