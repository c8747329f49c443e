/*
 * Tests a string against Text by substring, prefix or suffix, as chosen through Mode. Matching
 * uses Comparison, which defaults to ordinal, so case is significant unless it is changed.
 */
namespace App
{
	public sealed class StringFilter : TextFilter
	{
		public enum StringMatchMode
		{
			Contains,
			StartsWith,
			EndsWith
		}

		#region Properties

		private string _text;
		public string Text
		{
			get { return _text; }
			set { _text = value; }
		}

		private System.StringComparison _comparison = System.StringComparison.Ordinal;
		public System.StringComparison Comparison
		{
			get { return _comparison; }
			set { _comparison = value; }
		}

		private StringMatchMode _mode;
		public StringFilter.StringMatchMode Mode
		{
			get { return _mode; }
			set { _mode = value; }
		}

		#endregion

		#region Methods

		public override bool Matches(string item)
		{
			// Returned unchanged only when Mode holds a value outside the enum.
			var result = true;
			var operand = _text;
			switch (_mode)
			{
				case StringMatchMode.Contains:
					// For example, "abc" contains "b" at index 1. An empty Text gives index 0, so
					// it matches every string.
					result = (item.IndexOf(operand, _comparison) >= 0);
					break;
				case StringMatchMode.StartsWith:
					result = item.StartsWith(operand, _comparison);
					break;
				case StringMatchMode.EndsWith:
					result = item.EndsWith(operand, _comparison);
					break;
			}
			return result;
		}

		#endregion
	}
}
