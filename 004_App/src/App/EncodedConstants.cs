/*
 * Keeps one compile-time string constant, Base64-style text broken into lines by embedded \n
 * escapes; the class has no other state or logic.
 */
using System.Windows;
using System.Windows.Controls;
using Common;
using System.Windows.Interop;
using System.Windows.Media.Media3D;
using System.Windows.Threading;
using Common.Core;

namespace App
{
    #region SignKR - Content
    internal sealed class EncodedConstants 
    { 
        #region Fields

        /// <summary>
        /// As a const, this value is inlined into every assembly that reads it, so changing it also
        /// means rebuilding those callers.
        /// </summary>
        public const string EncodedValue = "MIIBtzCCASsGByqGSM44BAEwggEeAoGBALzLT0B0WHcO4Ob+L1dCSqBzGKxkcXfL\nVqxajMYOEnecm1cRuFosPwJrQLtvjHuus+p22MgJjB6t4ifNPg9BZAplD6ixySLJ\nY7Pe9S3J2aOeIJmCAf++ngA3LkHAf6EitSxe7q8WA/n/wuGduIrwhHDbj1d+OMpU\nAToFCpTMwz2jAhUA5cVnskjl1p80T1mt4BnLo16gk20CgYASxBdU3OFZaY1aoLRf\nNo+VhuYkRdinAgpljZA4utlS8PsvxFufbDpRFKXngCsrkP1rOXKmUyDjOqZ2yPTr\nqkK+CxR3GJ7qE4BLS37aInBSu8A722pariJQxSvRcrIHiTLi1mKsoYCKu+wMmmj0\nKr6iFA0RWX6oGszWi6h1zUtffAOBhQACgYEArt5sn/2E8YstdqrUR9+WMvP8SR3k\npdCey7X2GoElXlaJZR+IiDZoKRpIzysJp5t/zHli7hlaUR7NiU92/ZE2MpfoUy3u\nBZP2RLc5f56CNw7pnq2EBzvYhiPeSrMYWfbgWp/ZFdTEICX4E3/3MGry6oWbLVjT\n0uAMdRTKgB0mM1g=";
        #endregion

		/// <summary>
		/// An instance holds nothing, since the const is reached through the type name.
		/// </summary>
		public EncodedConstants() { }
    }
    #endregion
}
