/*
 * Contract for anything Tracker can queue and render as query text.
 */
namespace GoogleAnalytics.MeasurementProtocol.Measurements
{
    public interface IMeasurement
    {
        string ToString();
    }
}
