using System.Collections.Generic;
using System.IO;

namespace App.Transforms
{
	/// <summary>
	/// Knows the md5 the update folder gives each file, from the md5 table the patcher keeps in the
	/// data folder.
	/// </summary>
	public class ResourceUpdater
	{
		public delegate void CompletionCallback(bool matched, string fileName);

		private static ResourceUpdater _instance = new ResourceUpdater();
		private Dictionary<string, string> _serverTable;

		public static ResourceUpdater GetInstance()
		{
			return _instance;
		}

		/// <summary>
		/// The file's md5 in the table, or null when the table does not list it.
		/// </summary>
		public string GetServerMd5(string fileName)
		{
			if (_serverTable == null)
			{
				_serverTable = new Dictionary<string, string>();
				if (File.Exists(DownloadPaths.GetLocalMd5TablePath()))
				{
					foreach (string line in File.ReadAllLines(DownloadPaths.GetLocalMd5TablePath()))
					{
						string[] pair = line.Split(',');
						if (pair.Length == 2)
						{
							_serverTable[pair[0]] = pair[1];
						}
					}
				}
			}
			string md5;
			return _serverTable.TryGetValue(fileName, out md5) ? md5 : null;
		}
	}
}
