using System.IO;
using UnityEngine;

namespace App.Transforms
{
	/// <summary>
	/// Where downloads come from and go: the player's data folder holds the local copies, and the
	/// update folder (a setting, by default the data folder itself) the files the patcher compares
	/// against its md5 table.
	/// </summary>
	public static class DownloadPaths
	{
		private const string Md5TableName = "md5list.txt";

		/// <summary>
		/// The update folder's URL (file:// or http:// on this machine); null means the data folder.
		/// </summary>
		public static string UpdateUrl;

		/// <summary>
		/// The resource version the update folder requires; local files older than it are fetched
		/// from the update folder.
		/// </summary>
		public static int RequiredVersion;

		public static bool danceDataLoaded;

		private static int _localVersion;

		/// <summary>
		/// The resource version of the local files.
		/// </summary>
		public static int GetLocalVersion()
		{
			return _localVersion;
		}

		/// <summary>
		/// The local data folder.
		/// </summary>
		public static string GetDataFolder()
		{
			return Path.GetFullPath(Application.dataPath).Replace('\\', '/').TrimEnd('/');
		}

		/// <summary>
		/// The update folder's URL.
		/// </summary>
		public static string GetUpdateUrl()
		{
			return string.IsNullOrEmpty(UpdateUrl) ? "file://" + GetDataFolder() : UpdateUrl.TrimEnd('/');
		}

		/// <summary>
		/// The URL of the update folder's md5 table.
		/// </summary>
		public static string GetMd5TableUrl()
		{
			return GetUpdateUrl() + "/" + Md5TableName;
		}

		/// <summary>
		/// The path of the local md5 table.
		/// </summary>
		public static string GetLocalMd5TablePath()
		{
			return GetDataFolder() + "/" + Md5TableName;
		}

		/// <summary>
		/// Set once the wait hall's data level has been loaded and kept.
		/// </summary>
		public static bool waitHallDataLoaded;

		/// <summary>
		/// Set once the data the hall's world fetches before its controllers load is in.
		/// </summary>
		public static bool hallEffectsLoaded;
	}
}
