/*
 * Checks a file against a base64 DSA signature using a public key embedded in the code. The key
 * text is decoded and parsed by DsaKeyBlobReader, and the signature's two integers are read by
 * SignatureReader and joined into one byte array. The file's SHA-1 hash is then checked with a
 * temporary CSP-backed DSA key. Any exception along the way, such as bad base64, a missing file or
 * a malformed key or signature, makes the method return false instead of throwing.
 */
namespace App
{
	internal sealed class DsaFileVerifier
	{
		public static bool VerifyFileSignature(string filePath, string signatureBase64)
		{
			try
			{
				byte[] sigBytes = System.Convert.FromBase64String(signatureBase64);

				// Line breaks and spaces are stripped so the wrapped text becomes one continuous
				// base64 string that FromBase64String accepts.
				string publicKeyString = "MIIBtzCCASsGByqGSM44BAEwggEeAoGBALzLT0B0WHcO4Ob+L1dCSqBzGKxkcXfL\nVqxajMYOEnecm1cRuFosPwJrQLtvjHuus+p22MgJjB6t4ifNPg9BZAplD6ixySLJ\nY7Pe9S3J2aOeIJmCAf++ngA3LkHAf6EitSxe7q8WA/n/wuGduIrwhHDbj1d+OMpU\nAToFCpTMwz2jAhUA5cVnskjl1p80T1mt4BnLo16gk20CgYASxBdU3OFZaY1aoLRf\nNo+VhuYkRdinAgpljZA4utlS8PsvxFufbDpRFKXngCsrkP1rOXKmUyDjOqZ2yPTr\nqkK+CxR3GJ7qE4BLS37aInBSu8A722pariJQxSvRcrIHiTLi1mKsoYCKu+wMmmj0\nKr6iFA0RWX6oGszWi6h1zUtffAOBhQACgYEArt5sn/2E8YstdqrUR9+WMvP8SR3k\npdCey7X2GoElXlaJZR+IiDZoKRpIzysJp5t/zHli7hlaUR7NiU92/ZE2MpfoUy3u\nBZP2RLc5f56CNw7pnq2EBzvYhiPeSrMYWfbgWp/ZFdTEICX4E3/3MGry6oWbLVjT\n0uAMdRTKgB0mM1g=".Replace("\n", "").Replace("\r", "").Replace(" ", "");

				// Decode the public key string base64
				byte[] publicKeyDer = System.Convert.FromBase64String(publicKeyString);

				// Extract DSA parameters from the public key
				System.Security.Cryptography.DSAParameters publicKey = new DsaKeyBlobReader(publicKeyDer).DecodePublicKey();

				SignatureReader signatureDer = new SignatureReader(sigBytes);
				int rCount = signatureDer.GetIntegerLength();
				byte[] rBytes;

				// Create the list of the two integers. r & s
				System.Collections.Generic.List<byte> rsBytes = new System.Collections.Generic.List<byte>(DsaKeyBlobReader.GetByteArray(signatureDer.GetInteger()));
				rsBytes.AddRange(DsaKeyBlobReader.GetByteArray(signatureDer.GetInteger()));
				rBytes = rsBytes.ToArray();

				// Create a new key in the CSP that is newly generated and temporary
				System.Security.Cryptography.CspParameters csp = new System.Security.Cryptography.CspParameters();
				csp.ProviderType = 3;
				csp.KeyNumber = (int)System.Security.Cryptography.KeyNumber.Signature;
				csp.KeyContainerName = "DSA Test (OK to Delete)";
				System.Security.Cryptography.DSACryptoServiceProvider DSA = new System.Security.Cryptography.DSACryptoServiceProvider(csp);
				// Keeps the imported public key from being stored in the named key container after
				// the provider is done.
				DSA.PersistKeyInCsp = false;

				// Set the key in the CSP Algorithm
				DSA.ImportParameters(publicKey);

				// Read the file and compute the hash
				byte[] rgbFile = null;
				System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read));
				try
				{
					System.IO.FileInfo fInfo = new System.IO.FileInfo(filePath);
					// The length is cast to int and the whole file is read into memory in one call
					// before hashing.
					rgbFile = binaryReader.ReadBytes((int)fInfo.Length);
				}
				finally
				{
					if (binaryReader != null)
						((System.IDisposable)binaryReader).Dispose();
				}

				System.Security.Cryptography.SHA1 sha1 = new System.Security.Cryptography.SHA1CryptoServiceProvider();
				byte[] hash = sha1.ComputeHash(rgbFile);
				sha1.Clear();

				System.Security.Cryptography.DSASignatureDeformatter deformatter = new System.Security.Cryptography.DSASignatureDeformatter(DSA);
				// Set the hash algorithm
				deformatter.SetHashAlgorithm("SHA1");
				// A mismatched signature gives false here; only exceptions reach the catch below.
				bool valid = deformatter.VerifySignature(hash, rBytes);
				DSA.Clear();
				return valid;
			}
			catch
			{
				return false;
			}
		}
	}
}
