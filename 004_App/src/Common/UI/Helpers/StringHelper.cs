using System.Text;

namespace Common.UI.Helpers
{
    public static class StringHelper
    {
        /// <summary>
        /// Takes the serial number out of a text: its letters and digits upper-cased, and the
        /// dashes between the groups when keepDashes is set.
        /// </summary>
        public static string GetSerialNumber(string text, bool keepDashes)
        {
            var builder = new StringBuilder();
            foreach (char c in text)
            {
                if (char.IsLetterOrDigit(c) || (keepDashes && c == '-'))
                    builder.Append(char.ToUpperInvariant(c));
            }
            return builder.ToString();
        }
    }
}
