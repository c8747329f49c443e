namespace App
{
	/// <summary>
	/// Tests the Item it holds, as turned by a ValueTransformer into the value to test.
	/// </summary>
	public abstract class Filter
	{
		#region Properties

		private object _item;
		public object Item
		{
			get { return _item; }
			set { _item = value; }
		}

		#endregion

		#region Methods

		public abstract bool Matches(ValueTransformer item);

		#endregion
	}
}
