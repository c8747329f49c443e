/*
 * Hit kinds a measurement reports; MeasurementBase turns each into its t= value.
 */
namespace GoogleAnalytics.MeasurementProtocol
{
    public enum HitTypes
    {
        pageview,
        appview,
        _event,
        transaction,
        item,
        social,
        exception,
        timing
    }
}
