using System.IO;

namespace App.Transforms
{
	public static class FileNameHelper
	{
		/// <summary>
		/// The file's name without its folder and extension: "interfaces/uilogin.unity3d" gives
		/// "uilogin".
		/// </summary>
		public static string GetBaseName(string path)
		{
			return Path.GetFileNameWithoutExtension(path);
		}
	}
}
