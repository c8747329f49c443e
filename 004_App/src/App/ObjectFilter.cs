/*
 * Bridges Filter.Matches to an abstract object overload and passes it the transformer's result for
 * Item.
 */
namespace App
{
	public abstract class ObjectFilter : Filter
	{
		#region Methods

		public abstract bool Matches(object item);

		public override bool Matches(ValueTransformer item)
		{
			return Matches(item.Invoke(Item));
		}

		#endregion
	}
}
