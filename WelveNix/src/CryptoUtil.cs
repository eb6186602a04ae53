using System;
using System.Security.Cryptography;
using System.Text;

namespace WelveNix
{
	public static class CryptoUtil
	{
		/// <summary>
		/// Base64 of the SHA1 of the trimmed text's ASCII bytes: the password hash the service keeps.
		/// </summary>
		public static string CalculateBase64SHA1TrimASCII(string text)
		{
			return Convert.ToBase64String(SHA1.HashData(Encoding.ASCII.GetBytes(text.Trim())));
		}
	}
}
