using System.Security.Cryptography;
using System.Text;

namespace T1Lib
{
	/// <summary>Hashes used to sign licence files.</summary>
	public static class Crypt
	{
		/// <summary>MD5 of the text followed by the salt, as lower-case hex.</summary>
		public static string Hash(string text, string salt)
		{
			using (MD5 md5 = MD5.Create())
			{
				byte[] hash = md5.ComputeHash(Encoding.ASCII.GetBytes(text + salt));
				StringBuilder sb = new StringBuilder();
				foreach (byte b in hash)
				{
					sb.Append(b.ToString("x2"));
				}
				return sb.ToString();
			}
		}
	}
}
