using System.Text;
using System.Security.Cryptography;

	public class SecurityUtil
	{
		public SecurityUtil ()
		{

		}

		/// <summary>
		/// Md5加密
		/// </summary>
		/// <param name="input"></param>
		/// <returns></returns>
		public static string Md5String(string input)
		{
			//加密方法
			MD5 md5Hasher = MD5.Create ();
			// UTF-8 encoding keeps every character, so inputs that differ only
			// in non-ASCII characters give different hashes.
			byte[] data = Encoding.UTF8.GetBytes (input);
			byte[] hashToData = md5Hasher.ComputeHash (data);
			StringBuilder sBuilder = new StringBuilder ();
			for (int i = 0; i < hashToData.Length; i++) {
				// X2 gives uppercase hex, two digits per byte, 32 characters in all.
				sBuilder.Append (hashToData [i].ToString ("X2"));
			}
			return sBuilder.ToString ();
		}

	}
