/*
 * Matches values Convert.ToBoolean reads as true; any conversion exception counts as no match.
 */
using System;

namespace App {
	public sealed class BooleanConversionCondition : ObjectFilter {
		public override bool Matches(object objectToCheck) {
			try {
				return Convert.ToBoolean(objectToCheck);
			} catch {
				return false;
			}
		}
	}
}
