/*
 * Hashes a string with MD5 after encoding it as ISO-8859-1, and returns the 16-byte digest as 32
 * lowercase hexadecimal characters.
 */
using System.Text;
using System.Security.Cryptography;

namespace ELVABEX.Tools {
	class MD5 {

		public static string Create(string str) {
			using (var md5 = System.Security.Cryptography.MD5.Create()) {
				var data = Encoding.GetEncoding("ISO-8859-1").GetBytes(str);
				var hash = md5.ComputeHash(data);
				var hexString = new StringBuilder(hash.Length * 2);
				foreach (var b in hash) {
					hexString.Append(b.ToString("X2"));
				}
				return hexString.ToString().ToLower();
			}
		}
	}
}
