/*
 * Packs a registration outcome into one int: the result code sits in the top 8 bits and a detail
 * code in the low 24 bits. It also turns such a packed value back into a readable message.
 * FromRegistrationServiceResult produces the packed value and GetErrorDescription decodes it, so
 * both must agree on the layout.
 */
using System;
using System.Collections.Generic;

namespace App
{
    public enum RegistrationResult
    {
        Successful = 0,
        IncorrectCode = 1,
        OnlineRequired = 2,
        ConnectionError = 3,
        ServerNoResponse = 4,
        ResponseFormatError = 5,
        ServerError = 6,
        InvalidLicenseData = 7,
        DataIntegrityViolated = 8,
        DataSaveError = 9,
        IncorrectUsername = 10,
        CodeAlreadyUsed = 20
    }

    public sealed class RegistrationResultConverter
    {
        private const string DefaultErrorMessage = "Unknown error occurred";

        /// <summary>
        /// IncorrectUsername has no entry, so it falls back to the default unknown-error message.
        /// </summary>
        private static readonly Dictionary<int, string> RegistrationResultDescriptions = new Dictionary<int, string>()
            {
                #region List of descriptions
                {(int)RegistrationResult.Successful, "Product has been successfully registered."},
                {(int)RegistrationResult.IncorrectCode, "Registration code has incorrect format."},
                {(int)RegistrationResult.OnlineRequired, "Internet connection is required for registration."},
                {(int)RegistrationResult.ConnectionError, "Error occurred while communicating with the server."},
                {(int)RegistrationResult.ServerNoResponse, "Registration server does not respond. Try again later or contact support."},
                {(int)RegistrationResult.ResponseFormatError, "Registration server response has invalid format."},
                {(int)RegistrationResult.ServerError, "Registration server failed to process the request."}, 
                {(int)RegistrationResult.InvalidLicenseData, "License data cannot be parsed."},
                {(int)RegistrationResult.DataIntegrityViolated, "License data integrity violated."},
                {(int)RegistrationResult.DataSaveError, "License data cannot be saved."}, 
                {(int)RegistrationResult.CodeAlreadyUsed, "Key was already used"}
                #endregion
            };


        // Server error messages
        private static readonly Dictionary<int, Dictionary<int, string>> RegistrationServerErrorDescriptions =
            new Dictionary<int, Dictionary<int, string>>()
                {
                    {
                        (int) RegistrationResult.ServerError,
                        new Dictionary<int, string>()
                            {
                                {1, "Empty request data"},
                                {2, "Application not found"},
                                {3, "Incorrect data"},
                                {4, "Database error"},
                                {5, "Maximum users for this serial number reached"},
                                {6, "License was deactivated"},
                                {7, "Wrong serial number"}
                            }
                    }
                };

        /// <summary>
        /// Splits the packed value, picks the base message for the code, and appends a server
        /// detail line only when both the code and the detail are known. For example, 100663301 is
        /// (6 &lt;&lt; 24) + 5, which gives the server-error message plus "Maximum users for this
        /// serial number reached". By contrast, 117440512 (code 7, detail 0) gives the license-data
        /// message with "(Error code: 117,440,512)" formatted under the current culture.
        /// </summary>
        public static string GetErrorDescription(int retValue)
        {
            // The shift keeps the sign, so a negative input yields a negative code that matches no
            // entry and gets the default message.
            int resultCode = retValue >> 24;
            int resultDetails = retValue & 0xFFFFFF;
            string message;
            if (!RegistrationResultDescriptions.TryGetValue(resultCode, out message))
                message = DefaultErrorMessage;

            Dictionary<int, string> serverErrorMessages;
            string serverErrorMessage;
            if (!RegistrationServerErrorDescriptions.TryGetValue(resultCode, out serverErrorMessages) ||
                !serverErrorMessages.TryGetValue(resultDetails, out serverErrorMessage))
                message = string.Format("{0} (Error code: {1:N0})", message, retValue);
            else
                message = string.Format("{0}\r\n{1}", message, serverErrorMessage);
            return message;
        }

        /// <summary>
        /// Checks the flags in a fixed order and reports only the first failing stage. The checks
        /// run code format, online, connection, response, format, server, license data, integrity,
        /// save and username. Success is reported only when every check passes.
        /// </summary>
        public static int FromRegistrationServiceResult(RegistrationServiceResult value)
        {
            int result;
            int errorCode = 0;
            if (!value.IsCodeCorrect)
                result = (int)RegistrationResult.IncorrectCode;
            else if (!value.IsOnline)
                result = (int)RegistrationResult.OnlineRequired;
            else if (!value.IsConnected)
                result = (int)RegistrationResult.ConnectionError;
            else if (!value.HasServerResponse)
                result = (int)RegistrationResult.ServerNoResponse;
            else if (!value.IsResponseFormatValid)
                result = (int)RegistrationResult.ResponseFormatError;
            else if (!value.IsServerSucceeded)
            {
                result = (int)RegistrationResult.ServerError;

                // Only the server-error case carries a detail code, and only when the attached
                // exception is an ErrorCodeException; otherwise the detail stays 0.
                var controlledException = value.Exception as Common.Core.Exceptions.ErrorCodeException;
                if (controlledException != null)
                    errorCode = controlledException.ErrorCode;
            }
            else if (!value.IsLicenseDataValid)
                result = (int) RegistrationResult.InvalidLicenseData;
            else if (!value.IsDataIntegrityValid)
                result = (int)RegistrationResult.DataIntegrityViolated;
            else if (!value.IsDataSaved)
                result = (int)RegistrationResult.DataSaveError;
            else if (!value.IsUsernameValid)
                result = (int)RegistrationResult.IncorrectUsername;
            else
                result = (int)RegistrationResult.Successful;
            // GetErrorDescription recovers the detail only when it lies between 0 and 16,777,215,
            // since just the low 24 bits are read back.
            return (result << 24) + errorCode;
        }
    }
}
