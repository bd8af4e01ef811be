/*
 * Wraps a server-issued token. Each Generate call replaces it with the SHA-256 hex of the current
 * value plus a fixed salt, so repeated calls return a chain of hashes.
 */
using System.Security.Cryptography;

namespace NorleVia.Util
{
	public class Token
	{
		private string _token;

		private const string salt = "SALT_PLACEHOLDER";

		private Token(string token)
		{
			_token = token;
		}

		private void Update()
		{
			byte[] hash = new SHA256Managed().ComputeHash(System.Text.Encoding.UTF8.GetBytes(_token + salt));
			string updatedToken = "";
			foreach (byte b in hash)
			{
				// The 32 hash bytes, at two lowercase hex digits each, give a 64-character token.
				updatedToken += b.ToString("x2");
			}
			_token = updatedToken;
		}

		public static Token Create(string token)
		{
			return new Token(token);
		}

		public string Generate()
		{
			Update();
			return _token;
		}
	}
}
