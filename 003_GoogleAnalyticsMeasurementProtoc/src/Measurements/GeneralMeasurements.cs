/*
 * Holds the fields that start every request URL: endpoint, protocol version, tracking id, client
 * id and language. Tracker appends this object's text first and then each queued measurement. The
 * client id is read once from the registry when the object is built, and the culture is captured
 * at that same point.
 */
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Common.Core.Logging;
using Common.WinInterop.Helpers;

namespace GoogleAnalytics.MeasurementProtocol.Measurements
{
    public class GeneralMeasurements : IMeasurement
    {
        /// <summary>
        /// Ends in '?', so v= opens the query and each measurement's leading &amp; continues it.
        /// </summary>
        private const string BaseUri = "http://www.google-analytics.com/collect?";

        /// <summary>
        /// Accepts ids such as "UA-12345-1"; any other shape makes the constructor throw.
        /// </summary>
        private static readonly Regex AccountIdMatch = new Regex("^UA-\\d+-\\d+$");

        public string ProtocolVersion { get; private set; }
        public string TrackingId { get; private set; }
        public string UserId { get; private set; }
        public string InstallKeyPath { get; private set; }
        public CultureInfo CultureInfo { get; private set; }


        public GeneralMeasurements(string trackingId,string protocol, string installKeyPath)
        {
            InstallKeyPath = installKeyPath;
            TrackingId = trackingId;
            // A null trackingId makes Regex.IsMatch throw ArgumentNullException rather than the
            // ArgumentException below.
            if (!AccountIdMatch.IsMatch(TrackingId))
            {
                throw new ArgumentException("accountID must be in the format UA-XXXX-Y.");
            }
            ProtocolVersion = protocol;
            // The culture is captured here and reported at send time.
            CultureInfo = CultureInfo.CurrentCulture;
            // If the registry value can't be read, cid is sent empty.
            UserId = GetInstallatinGuid();
        }



        public override string ToString()
        {
            StringBuilder builder = new StringBuilder(string.Format("{0}v={1}&tid={2}&cid={3}", BaseUri, ProtocolVersion, TrackingId,UserId ));
            if (CultureInfo != null)
            {
                builder.Append(string.Format("&ul={0}", CultureInfo.Name));
            }
            return builder.ToString();
        }

        /// <summary>
        /// Reads the InstallKey value under HKLM\InstallKeyPath. A null subkey, a null value
        /// (Convert.ToString gives "") or any exception ends in an empty string.
        /// </summary>
        private string GetInstallatinGuid()
        {
            Logger.Log("GetInstallatinGuid called");
            try
            {
                using (var key = RegistryHelper.SafeOpenSubKey(Microsoft.Win32.Registry.LocalMachine, InstallKeyPath, false))
                if (key != null)
                    return
                        Convert.ToString(RegistryHelper.SafeGetValue(key, "InstallKey", null, Microsoft.Win32.RegistryValueOptions.None));
            }
            catch (Exception ex)
            {
                Logger.Log(string.Format("GetInstallatinGuid failed : \n {0} \n", ex.Message));
            }
            return string.Empty;
        }
    }
}
