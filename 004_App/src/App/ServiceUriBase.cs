using System;
using System.ServiceModel;

namespace App {
    /// <summary>
    /// A WCF URI
    /// </summary>
    public abstract class ServiceUriBase {
        #region Static constants
        /// <summary>
        /// Service folder sepparator
        /// </summary>
        public const string UriSeparator = "/";

        /// <summary>
        /// Static service
        /// </summary>
        public const string DefaultSuffix = "static";
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        protected ServiceUriBase() { }

        #region Defaults
        /// <summary>
        /// Default user name
        /// </summary>
        public static string DefaultUserName = System.Environment.UserName;

        /// <summary>
        /// Default service address
        /// </summary>
        public static string DefaultServiceAddress = "system";
        #endregion

        #region Protocol
        string _protocol = System.Uri.UriSchemeNetPipe;

        /// <summary>
        /// Gets or sets the protocol
        /// </summary>
        public virtual string UriScheme { get { return _protocol; } set { _protocol = value; } }
        #endregion

        #region ServicePrefix
        string _servicePrefix = "wcfEndPoint";

        /// <summary>
        /// Service prefix
        /// </summary>
        public virtual string EndpointName { get { return _servicePrefix; } set { _servicePrefix = value; } }
        #endregion
        
        /// <summary>
        /// Domain
        /// </summary>
        public abstract string HostName { get; set; }

        /// <summary>
        /// Service name
        /// </summary>
        public abstract string ServiceName { get; set; }

        /// <summary>
        /// Base URI
        /// </summary>
        public virtual string BaseUri {
            get { return UriScheme + System.Uri.SchemeDelimiter + HostName + UriSeparator + ServiceName; }
        } //BaseUri

        #region User name
        /// <summary>
        /// Not filled from DefaultUserName here. A null value concatenates as an empty path
        /// segment.
        /// </summary>
        string _userName;

        /// <summary>
        /// User name
        /// </summary>
        public virtual string UserName { get { return _userName; } set { _userName = value; } }
        #endregion

        /// <summary>
        /// Only null falls back to DefaultSuffix. An empty string gives an empty segment.
        /// </summary>
        string _suffix;

        /// <summary>
        /// Suffix
        /// </summary>
        public virtual string Suffix { get { return _suffix; } set { _suffix = value; } }

        #region Address
        string _address;

        /// <summary>
        /// Service address
        /// </summary>
        public virtual string ServiceAddr { get { return _address; } set { _address = value; } }
        #endregion

        /// <summary>
        /// Full client address
        /// </summary>
        public string EndpointAddressUri {
            get { return BaseUri + UriSeparator + UserName + UriSeparator + ServiceAddr + UriSeparator + (Suffix ?? DefaultSuffix) + UriSeparator + EndpointName; }
        } //EndpointAddressUri

        /// <summary>
        /// Full service URI
        /// </summary>
        public string ServiceUri {
            // The trailing separator makes a relative endpoint name resolve below the last segment
            // instead of replacing it, so ServiceUri plus EndpointName equals EndpointAddressUri.
            get { return BaseUri + UriSeparator + UserName + UriSeparator + ServiceAddr + UriSeparator + (Suffix ?? DefaultSuffix) + UriSeparator; }
        } //ServiceUri

        /// <summary>
        /// Full service parameters
        /// </summary>
        public string EndpointUriPath {
            // Same segments as EndpointAddressUri, without BaseUri.
            get { return UserName + UriSeparator + ServiceAddr + UriSeparator + (Suffix ?? DefaultSuffix) + UriSeparator + EndpointName; }
        } //EndpointUriPath

        /// <summary>
        /// Full service location, without address
        /// </summary>
        public string ServiceUriPath {
            get { return UserName + UriSeparator + ServiceAddr + UriSeparator + (Suffix ?? DefaultSuffix) + UriSeparator; }
        } //ServiceUriPath

        #region Tools
        /// <summary>
        /// Computes the MD5 hash of a string as hexadecimal text
        /// </summary>
        /// <param name="uriInput">Input string</param>
        /// <returns>Hexadecimal hash</returns>
        public static string ComputeMd5Hex(string uriInput) {
            System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            // Hashes UTF-16 little-endian bytes, so the result differs from hashing UTF-8 text. A
            // null input throws.
            byte[] data = md5.ComputeHash(System.Text.Encoding.Unicode.GetBytes(uriInput));
            md5.Dispose();

            // BitConverter gives dash-separated uppercase pairs. Removing the dashes leaves 32 hex
            // characters.
            string hash = System.BitConverter.ToString(data).Replace("-", "");

            return hash;
        }//ComputeMd5Hex
        #endregion
    }
}
