/*
 * Builds the query fragment for an event hit from its category, action, label and optional value,
 * and adds it after the shared t/an/av fields.
 */
using System.Text;

namespace GoogleAnalytics.MeasurementProtocol.Measurements
{
    public class EventMeasurement : MeasurementBase, IMeasurement
    {
        public string EventCategory { get; private set; }
        public string EventAction { get; private set; }
        public string EventLabel { get; private set; }
        public uint EventValue { get; private set; }

        /// <summary>
        /// The app name comes first and the version fifth, unlike the other measurements; value
        /// defaults to 0, which means the value is omitted.
        /// </summary>
        public EventMeasurement(string appName, string category, string eventAction, string label, string affectedVersion, uint value = 0u)
            :base(appName,affectedVersion)
        {
            EventCategory = category;
            EventLabel = label;
            EventValue = value;
            EventAction = eventAction;
            HitType = HitTypes._event;
        }

        public override string ToString()
        {
            // ec, ea and el are always written; string.Format turns a null argument into an empty
            // string, giving for example "&el=".
            var builder = new StringBuilder(string.Format("&{0}&ec={1}&ea={2}&el={3}", base.ToString() ,EventCategory, EventAction,EventLabel));

            // Zero stands for "no value", so an actual value of 0 can never be sent as ev.
            if (EventValue != 0)
            {
                builder.Append(string.Format("&ev={0}", EventValue));
            }
            return builder.ToString();
        }
    }
}
