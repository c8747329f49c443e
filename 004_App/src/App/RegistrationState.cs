/*
 * A plain bag of settable license-state values (type, expiration version and date, time left, and
 * three status flags) with no logic or validation of its own.
 */
using System;

namespace App
{
    /// <summary>
    /// Used to expose internal license state info
    /// </summary>
    public sealed class RegistrationState
    {
        public string RawLicenseType { get; set; }
        public Version ExpirationVersion { get; set; }
        public DateTime? ExpirationData { get; set; }
        public long MsLeft { get; set; }

        public bool HasAlreadyExpiredByTime { get; set; }
        public bool MaxRunCountWithoutConnectionReached { get; set; }
        public bool CurrentVersionAndLicenseCompatible { get; set; }
    }
}
