using System;
using System.IO;
using System.Security.Cryptography;

namespace App.Transforms
{
	public static class FileHasher
	{
		/// <summary>
		/// The file's md5 as lower-case hex, or an empty string when there is no such file.
		/// </summary>
		public static string ComputeMd5(string path)
		{
			if (!File.Exists(path))
			{
				return string.Empty;
			}
			using (MD5 md5 = MD5.Create())
			{
				return BitConverter.ToString(md5.ComputeHash(File.ReadAllBytes(path))).Replace("-", string.Empty).ToLowerInvariant();
			}
		}
	}
}
