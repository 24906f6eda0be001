/*
 * Small file-system helpers: starting a process on a file, creating a directory only when it is
 * missing, reading the working directory and joining paths with '/'.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace App.Transforms
{
	public static class FileSystemUtility
	{
		private static readonly char _SC = '/';
		private static readonly char[] _SC_ARRAY = new char[] {_SC};
		public static void OpenFile (string filename)
		{
			var myProcess = new Process();
			myProcess.StartInfo.FileName = filename;
			myProcess.Start();
		}

		public static void EnsureDirectory (string directoryPath)
		{
			if ( ! Directory.Exists(directoryPath))
			{
				Directory.CreateDirectory(directoryPath);
			}
		}

		public static string GetCurrentDirectory ()
		{
			return Directory.GetCurrentDirectory();
		}

		public static string CombinePath (string lt, string rt)
		{
			if (string.IsNullOrEmpty(lt)) {
				return rt;
			}
			if (string.IsNullOrEmpty(rt)) {
				return lt;
			}
			// Exactly one '/' joins the parts, so "a/" and "/b" give "a/b"; an empty or null side
			// returns the other side unchanged.
			return lt.TrimEnd(_SC_ARRAY) + _SC + rt.TrimStart(_SC_ARRAY);
		}
	}
}
