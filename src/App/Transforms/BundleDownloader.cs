/*
 * Keeps a local folder of bundle files in step with a server manifest that maps relative file
 * paths to MD5 hashes. DownloadManifest fetches the manifest, loads the locally saved copy, and
 * queues every entry whose hash differs or is absent locally. RunUpdate then adopts the fetched
 * manifest as the saved one, re-hashes each listed file on disk to queue any that still mismatch,
 * and drains the queue through ProcessPendingTasks. Both tables and the queue are shared fields,
 * so DownloadManifest must run before RunUpdate.
 */
using System.Collections;
using System.Collections.Generic;
using App.Avatars;
using System.IO;
using System;
using UnityEngine;
namespace App.Transforms
{
	class BundleDownloader
	{
		/// <summary>
		/// Task whose request is in flight; null between tasks.
		/// </summary>
		private DownloadTask2 _remoteItem;
		private bool _hasItemDownLoad = false;
		
		/// <summary>
		/// Pending tasks, consumed from the end, so they download in reverse of the order they were
		/// queued.
		/// </summary>
		private List<DownloadTask2> _remoteitemList = new List<DownloadTask2>();

		/// <summary>
		/// Path-to-hash table of the installed files, read from and written to the local table
		/// file.
		/// </summary>
		private Dictionary<string, string> _currentServerTable = new Dictionary<string, string>();
		/// <summary>
		/// Path-to-hash table parsed from the fetched manifest.
		/// </summary>
		private Dictionary<string, string> _newServerTable = new Dictionary<string, string>();
		/// <summary>
		/// Created at type initialization and handed out by GetInstance.
		/// </summary>
		private static BundleDownloader inst = new BundleDownloader();

		public IEnumerator DownloadManifest ()
		{
			PrepareForDownLoad();
			
			yield return null;

			var url = DownloadPaths.GetMd5TableUrl();
			UnityEngine.WWW www = new UnityEngine.WWW(url);
			while (! www.isDone)
			{
				yield return null;
			}
			
			// Parsing happens before the error check, so the existing comment's fallback below
			// replaces whatever was parsed.
			ResolveWWW(www);

			LoadCurrentTable();
			if (!string.IsNullOrEmpty(www.error))
			{
				// A manifest that could not be fetched keeps the record of the installed files.
				_newServerTable = new Dictionary<string, string>(_currentServerTable);
			}
			
			// Compares the two tables, fills the queue and sets the update flag; nothing is
			// downloaded yet.
			BeginDownLoadFile();
		}
		
		/// <summary>
		/// Whether the manifest last downloaded lists files that are new or changed: an update to fetch.
		/// </summary>
		public bool HasItemDownLoad()
		{
			return _hasItemDownLoad;
		}
		
		public IEnumerator ProcessPendingTasks()
		{
			// Loops until both the queue and the in-flight slot are empty, handling one request at
			// a time.
			while (this._remoteitemList.Count > 0 || this._remoteItem != null)
			{
				if(this._remoteItem == null && this._remoteitemList.Count > 0)
				{
					int lastIndex = _remoteitemList.Count - 1;
					this._remoteItem = _remoteitemList[lastIndex];
					this._remoteItem.Www = new UnityEngine.WWW(this._remoteItem.SourceUrl);
					this._remoteitemList.RemoveAt(lastIndex);
				}
				
				// Yielding a WWW resumes the coroutine once the request finishes; if it is neither
				// complete nor failed, the loop yields on the same request again.
				yield return this._remoteItem.Www;

				if(this._remoteItem != null)
				{
					if(_remoteItem.IsComplete())
					{
						WriteFile(this._remoteItem);
						this._remoteItem = null;
					}
					else if (_remoteItem.HasError()){
						UnityEngine.Debug.LogError("Invalid item=" + this._remoteItem.SourceUrl );
						this._remoteItem = null;
					}
				}
			}
		}

		public IEnumerator RunUpdate()
		{
			yield return null;
			
			// After the swap the current table holds the fetched manifest and the new table is the
			// emptied dictionary, ready for the next ResolveWWW.
			_currentServerTable.Clear();
			
			var temp = _currentServerTable;
			_currentServerTable = _newServerTable;
			_newServerTable = temp; 
			
			SaveCurrentTable();
			
			_hasItemDownLoad = false;
			
			// Reloads the table just saved and hashes each listed file on disk, adding mismatches
			// to the queue.
			UpdateTableDiffrence();
			if(_remoteitemList.Count > 0)
			{
				yield return  ProcessPendingTasks();
			}
			
			UnityEngine.Debug.Log("Down Load Complete!!!!!" );
			
		}
		
		
		private void PrepareForDownLoad()
		{
			
		}
		
		private static  void CreateDirectory(string j)
		{
			if(! Directory.Exists(j))
			{
				Directory.CreateDirectory(j);
			}
		}
		
		
		/// <summary>
		/// Resolves both paths and requires the file to lie strictly inside the folder: with
		/// baseDir "/data", "a/b.unity3d" gives true, "../x" resolves to "/x" and gives false, and
		/// an empty name resolves to the folder itself and gives false. Paths that cannot be
		/// resolved also give false.
		/// </summary>
		private static bool IsUnderFolder(string baseDir, string fileName)
		{
			try
			{
				// The trailing separator stops a sibling such as "/database" from matching the
				// prefix "/data".
				string root = Path.GetFullPath(baseDir + "/");
				if(! root.EndsWith(Path.DirectorySeparatorChar.ToString()))
				{
					root += Path.DirectorySeparatorChar;
				}
				string full = Path.GetFullPath(baseDir + "/" + fileName);
				return full.Length > root.Length && full.StartsWith(root, StringComparison.Ordinal);
			}
			catch (Exception)
			{
				return false;
			}
		}
		
		private bool NeedDownLoad(string j)
		{
			// Only ".unity3d" paths count, and the check is case-sensitive.
			if(! j.EndsWith(".unity3d"))
			{
				return false;
			}
			
			string fileName = Path.GetFileName(j);
			
			if(fileName == "Touch.unity3d" || fileName == "WebPlayer.unity3d")
			{
				return false;
			}
			
			return true;
		}
		
		
		private void WriteFile(DownloadTask2 remoteItem)
		{	
			string dir = Path.GetDirectoryName(remoteItem.DestinationPath);
			
			CreateDirectory(dir);
			
			// FileMode.Create truncates an existing file, so a re-download replaces it completely.
			FileStream fs = new FileStream(remoteItem.DestinationPath, FileMode.Create,FileAccess.Write);
			
			fs.Write(remoteItem.Www.bytes,0,remoteItem.Www.bytes.Length);
			
			fs.Close();

			UnityEngine.Debug.Log("download " + remoteItem.SourceUrl + "done!!!!!!!");
		}
		
		private void ResolveWWW(UnityEngine.WWW www)
		{
			_newServerTable.Clear();
			
			try{
				using(var ms = new MemoryStream(www.bytes))
				{
					var sr = new StreamReader(ms);
					string str;
					while((str = sr.ReadLine()) != null)
					{
						// Each line must be "path,hash"; a line with zero or several commas is
						// dropped, and a repeated path keeps its last hash.
						var temp = str.Split(',');
						if(temp.Length == 2)
						{
							_newServerTable[temp[0]] = temp[1];
						}
					}
					
				}
			}	catch (Exception e){
				// On failure, entries parsed before the exception stay in the table.
				UnityEngine.Debug.LogError(e);
			}
		}
		
		
		private void LoadCurrentTable()
		{
			string fileName = DownloadPaths.GetLocalMd5TablePath();
			string directoryName = Path.GetDirectoryName(fileName);
			
			// Ensures the folder exists so SaveCurrentTable can later create the file there.
			CreateDirectory(directoryName);
			
			_currentServerTable.Clear();
			if(File.Exists(fileName))
			{
				try{
					foreach(var str in  File.ReadAllLines(fileName))
					{
						var temp = str.Split(',');
						if(temp.Length == 2)
						{
							_currentServerTable[temp[0]] = temp[1];
						}
					}
				}  catch (Exception e) {
					UnityEngine.Debug.LogError(e);
				}
			}
		}
		
		private void BeginDownLoadFile()
		{
			foreach(var fileName in this._newServerTable.Keys)
			{
				// An entry is skipped only when its path exists locally with an identical hash
				// string; new or changed entries fall through.
				if(this._currentServerTable.ContainsKey(fileName))
				{
					if(this._currentServerTable[fileName] == this._newServerTable[fileName])
					{
						continue;
					}
				}
				
				// Entries that would resolve outside the data folder are logged and never queued.
				if(! IsUnderFolder(DownloadPaths.GetDataFolder(), fileName))
				{
					UnityEngine.Debug.LogError("Invalid item=" + fileName);
					continue;
				}
				
				string remotePath = DownloadPaths.GetUpdateUrl() + "/" + fileName;
				string localPath = DownloadPaths.GetDataFolder() + "/" + fileName;
					
				DownloadTask2 item = new DownloadTask2();
				item.SourceUrl = remotePath;
				item.DestinationPath = localPath;
				
				this._remoteitemList.Add(item);
				
				_hasItemDownLoad = true;
			}
					
		}
		
		private void SaveCurrentTable()
		{
			string fileName = DownloadPaths.GetLocalMd5TablePath();
			try{
				using(StreamWriter sw = new StreamWriter( new FileStream(fileName, FileMode.Create)))
				{
					foreach(KeyValuePair<string, string> kvp in _currentServerTable)
					{
						sw.Write(kvp.Key);
						sw.Write(',');
						sw.Write(kvp.Value);
						// Writes the same "path,hash" line format that LoadCurrentTable and
						// ResolveWWW parse.
						sw.Write('\n');
					}
				}
					
			}catch(Exception e){
				UnityEngine.Debug.LogError(e);
			}
		}
		
		private void UpdateTableDiffrence()
		{
			LoadCurrentTable();
			
			foreach(var fileName in this._currentServerTable.Keys)
			{
				if(! IsUnderFolder(DownloadPaths.GetDataFolder(), fileName))
				{
					UnityEngine.Debug.LogError("Invalid item=" + fileName);
					continue;
				}
				
				string localPath = DownloadPaths.GetDataFolder() + "/" + fileName;
				//判断文件的md5值,不相等就将文件的远程路径和本地路径保存到downloadlist
				UnityEngine.Debug.Log(localPath);
				
				//文件的md5
				string TableMd5 = this._currentServerTable[fileName];
				
				UnityEngine.Debug.Log(" the table md5 is :"  + TableMd5 );
				
				//计算文件的md5
				string computeedMd5 =  FileHasher.ComputeMd5(localPath);
				
				UnityEngine.Debug.Log(" the computed md5 is :"  + computeedMd5 );
				
				// Plain string equality, so the two hash strings must use the same case and
				// formatting to match.
				if(TableMd5 == computeedMd5)
				{
					UnityEngine.Debug.Log("the file " + fileName + " is match.....");
				}
				else{
					UnityEngine.Debug.Log("the file " + fileName + " is mismatch!!!!!!!!!!!!!!!" );
					string remotePath = DownloadPaths.GetUpdateUrl() + "/" + fileName;
					
					DownloadTask2 item = new DownloadTask2();
					item.SourceUrl = remotePath;
					item.DestinationPath = localPath;
						
					this._remoteitemList.Add(item);
				}
				
			}
		}
		
		public static BundleDownloader GetInstance()
		{
			if(inst == null)
			{
				inst = new BundleDownloader();
			}
			return inst;
		}
		
	}
}
