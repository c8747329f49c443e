/*
 * Text filter that matches when the assigned regular expression finds a match anywhere in the
 * checked string.
 */
using System;
using System.Text.RegularExpressions;

namespace App {
    public sealed class RegexCondition : TextFilter {
        private Regex _regExpToMatch;
        public Regex Pattern {
            get { return _regExpToMatch; }
            set { _regExpToMatch = value; }
        }

        public override bool Matches(string objectToCheck) {
            // Pattern must be assigned before Matches is called; an unset pattern throws rather
            // than matching.
            if (_regExpToMatch == null)
                throw new NullReferenceException("RegExpToMatch can't be null");

            return _regExpToMatch.IsMatch(objectToCheck);
        }
    }
}
