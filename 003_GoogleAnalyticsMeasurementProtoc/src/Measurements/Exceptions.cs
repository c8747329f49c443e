/*
 * Builds the query fragment for an exception hit from a description and a fatal flag, appended
 * after the shared fields.
 */
using System.Text;

namespace GoogleAnalytics.MeasurementProtocol.Measurements
{
    public class Exceptions : MeasurementBase , IMeasurement
    {
        public string Description { get; private set; }
        public bool IsFatal { get; private set; }

        public Exceptions(string description, bool isFatal, string appName, string affectedVersion)
            :base(appName,affectedVersion)
        {
            Description = description;
            IsFatal = isFatal;
            HitType = HitTypes.exception;
        }

        /// <summary>
        /// Example: a fatal "Crash" yields
        /// "&amp;t=exception&amp;an=App&amp;av=1.0&amp;exd=Crash&amp;exf=1", and a non-fatal one
        /// ends in "&amp;exf=0".
        /// </summary>
        public override string ToString()
        {
            // Description is URL-encoded, so "&" or "=" in it cannot split or corrupt parameters.
            return new StringBuilder(string.Format("&{0}&exd={1}&exf={2}",base.ToString(),System.Net.WebUtility.UrlEncode(Description),IsFatal?"1":"0")).ToString();
        }
    }
}
