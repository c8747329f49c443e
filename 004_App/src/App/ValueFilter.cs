namespace App
{
	public abstract class ValueFilter : Filter
	{
		#region Methods

		public abstract bool Matches(long item);

		public override bool Matches(ValueTransformer item)
		{
			// The transformed Item is tested as a number; a value that is not one throws.
			return Matches(System.Convert.ToInt64(item.Invoke(Item)));
		}

		#endregion
	}
}
