/*
 * Abstract base for app-view hits: it fixes the hit type and prefixes the shared fields with an
 * ampersand.
 */
namespace GoogleAnalytics.MeasurementProtocol.Measurements
{
    public abstract class AppViewMeasurement : MeasurementBase, IMeasurement
    {
        protected AppViewMeasurement(string appName, string appVersion)
            : base(appName, appVersion)
        {
            HitType = HitTypes.appview;
        }

        public override string ToString()
        {
            // The leading & lets Tracker.BuildUri append this text right after the general query
            // fields.
            return string.Format("&{0}", base.ToString());
        }
    }
}
