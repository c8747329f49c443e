using System;

namespace App
{
    /// <summary>
    /// How far a registration got: one flag for each stage, and the exception of a failed server
    /// stage.
    /// </summary>
    public sealed class RegistrationServiceResult
    {
        public bool IsCodeCorrect { get; set; }
        public bool IsOnline { get; set; }
        public bool IsConnected { get; set; }
        public bool HasServerResponse { get; set; }
        public bool IsResponseFormatValid { get; set; }
        public bool IsServerSucceeded { get; set; }
        public Exception Exception { get; set; }
        public bool IsLicenseDataValid { get; set; }
        public bool IsDataIntegrityValid { get; set; }
        public bool IsDataSaved { get; set; }
        public bool IsUsernameValid { get; set; }
    }
}
