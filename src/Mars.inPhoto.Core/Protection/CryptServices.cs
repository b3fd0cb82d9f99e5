namespace Mars.inPhoto.Core.Protection
{
	using System;
	using System.Security.Cryptography;
	using System.Text;

	/// <summary>
	/// Reversible encryption of short texts with the current user's data protection key.
	/// </summary>
	public static class CryptServices
	{
		// The fixed key and IV of texts encrypted before: they are only read.
		private static readonly byte[] Key = Encoding.ASCII.GetBytes("inPhoto.LockData.Key.32.bytes!!!");

		/// <summary>
		/// Aes takes a key of 16, 24 or 32 bytes, and the IV must be 16 bytes, one AES block.
		/// </summary>
		private static readonly byte[] IV = Encoding.ASCII.GetBytes("inPhoto.LockIV16");

		/// <summary>
		/// Uses only the current user's data protection, so the result decrypts only under the same
		/// Windows user.
		/// </summary>
		public static string Encrypt(string text)
		{
			var data = Encoding.UTF8.GetBytes(text);
			return Convert.ToBase64String(ProtectedData.Protect(data, null, DataProtectionScope.CurrentUser));
		}

		public static string Decrypt(string text)
		{
			// Null or empty input, such as an unset registry value, decrypts to an empty string.
			if (string.IsNullOrEmpty(text))
			{
				return string.Empty;
			}

			// Text that is not Base64 throws FormatException here, before either decryption is
			// tried.
			var data = Convert.FromBase64String(text);
			try
			{
				return Encoding.UTF8.GetString(ProtectedData.Unprotect(data, null, DataProtectionScope.CurrentUser));
			}
			catch (CryptographicException)
			{
				// Data the user key rejects is read with the fixed key. Aes.Create defaults to CBC
				// with PKCS7 padding, and if this fails too, the exception propagates.
				using (var aes = Aes.Create())
				using (var decryptor = aes.CreateDecryptor(Key, IV))
				{
					return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
				}
			}
		}
	}
}
