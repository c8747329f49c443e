/*
 * Compares a long value with a fixed Comparand using one of six operators chosen through Operator.
 * The tested value is always on the left side of the comparison.
 */
namespace App
{
	public sealed class NumericFilter : ValueFilter
	{
		public enum NumericOperator
		{
			Equal,
			NotEqual,
			GreaterThan,
			GreaterThanOrEqual,
			LessThan,
			LessThanOrEqual
		}

		#region Properties

		private long _comparand;
		public long Comparand
		{
			get { return _comparand; }
			set { _comparand = value; }
		}

		private NumericOperator _operator;
		public NumericFilter.NumericOperator Operator
		{
			get { return _operator; }
			set { _operator = value; }
		}

		#endregion

		#region Methods

		public override bool Matches(long item)
		{
			// Stays true only if Operator holds a value outside the enum, since every named case
			// overwrites it.
			var result = true;

			switch (_operator)
			{
				case NumericOperator.Equal:
					result = (item == _comparand);
					break;
				case NumericOperator.NotEqual:
					result = (item != _comparand);
					break;
				case NumericOperator.GreaterThan:
					// For example, Comparand 10 with GreaterThan gives false for 10 and true for
					// 11.
					result = (item > _comparand);
					break;
				case NumericOperator.GreaterThanOrEqual:
					result = (item >= _comparand);
					break;
				case NumericOperator.LessThan:
					result = (item < _comparand);
					break;
				case NumericOperator.LessThanOrEqual:
					result = (item <= _comparand);
					break;
			}
			return result;
		}

		#endregion
	}
}
