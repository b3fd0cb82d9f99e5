namespace Mars.inPhoto.Core.Protection
{
	using System;
	using System.Security.Cryptography;
	using System.Text;

	/// <summary>
	/// Reversible encryption of short texts.
	/// </summary>
	public static class CryptServices
	{
		private static readonly byte[] Key = Encoding.ASCII.GetBytes("inPhoto.LockData.Key.32.bytes!!!");

		private static readonly byte[] IV = Encoding.ASCII.GetBytes("inPhoto.LockIV16");

		public static string Encrypt(string text)
		{
			using (var aes = Aes.Create())
			using (var encryptor = aes.CreateEncryptor(Key, IV))
			{
				var data = Encoding.UTF8.GetBytes(text);
				return Convert.ToBase64String(encryptor.TransformFinalBlock(data, 0, data.Length));
			}
		}

		public static string Decrypt(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return string.Empty;
			}

			using (var aes = Aes.Create())
			using (var decryptor = aes.CreateDecryptor(Key, IV))
			{
				var data = Convert.FromBase64String(text);
				return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
			}
		}
	}
}
