/*
 * Negates another filter: an item matches exactly when Operand does not match it.
 */
namespace App
{
	public sealed class NotFilter : Filter
	{
		#region Properties

		private Filter _operand;
		public Filter Operand
		{
			get { return _operand; }
			set { _operand = value; }
		}

		#endregion

		#region Methods

		public override bool Matches(ValueTransformer item)
		{
			// An unset operand throws instead of producing a result.
			if (_operand == null)
			{
				throw new System.NullReferenceException("ExpressionToInvert can't be null");
			}

			return (!_operand.Matches(item));
		}

		#endregion
	}
}
