/*
 * Object filter that matches only a null reference and rejects every other value.
 */
namespace App {

    public sealed class NullCondition : ObjectFilter {
        public override bool Matches(object objectToCheck) {
            return objectToCheck == null;
        }
    }
}
