/*
 * Supplies the t, an and av parameters that every measurement subclass renders. Subclasses set
 * HitType in their constructors, and their ToString adds the leading & and their own fields.
 */
using Common.Core.Helpers;
using Common.Core.Logging;

namespace GoogleAnalytics.MeasurementProtocol.Measurements
{
    public class MeasurementBase
    {
        public HitTypes HitType { get; protected set; }
        public string ApplicationName { get; protected set; }
        public string ApplicationVersion { get; protected set; }

        /// <summary>
        /// Maps each enum member to its protocol name; "_event" becomes "event", and an unlisted
        /// value gives "t=" with nothing after it.
        /// </summary>
        private string HitTypeDisplayName()
        {
            switch (HitType)
            {
                    case HitTypes._event: return "event";
                    case HitTypes.appview: return "appview";
                    case HitTypes.exception: return "exception";
                    case HitTypes.item: return "item";
                    case HitTypes.pageview: return "pageview";
                    case HitTypes.social: return "social";
                    case HitTypes.timing: return "timing";
                    case HitTypes.transaction: return "transaction";
                    default: return "";
            }
        }

        public MeasurementBase(string appName , string appVer)
        {
            ApplicationVersion = appVer;
            ApplicationName = appName;
        }

        public override string ToString()
        {
            // No leading & is added here; each subclass adds it, so this text can't be appended
            // directly.
            return string.Format("t={0}&an={1}&av={2}", HitTypeDisplayName(), ApplicationName,ApplicationVersion);
        }
    }
}
