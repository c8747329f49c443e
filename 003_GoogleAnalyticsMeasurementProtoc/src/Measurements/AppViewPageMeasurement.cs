/*
 * Concrete app-view hit that adds the screen name as the cd parameter after the shared app-view
 * fields.
 */
namespace GoogleAnalytics.MeasurementProtocol.Measurements
{
    public class AppViewPageMeasurement : AppViewMeasurement
    {
        public string ContentDiscription { get; private set; }

        public AppViewPageMeasurement(string pageName, string appName, string version)
            : base(appName, version)
        {
            ContentDiscription = pageName;
            HitType = HitTypes.appview;
        }

        public override string ToString()
        {
            // Example: page "Home", app "App", version "1.0" yields
            // "&t=appview&an=App&av=1.0&cd=Home".
            return string.Format("{0}&cd={1}", base.ToString(), ContentDiscription);
        }
    }
}
