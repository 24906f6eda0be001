/*
 * WebItem for files that aren't bundles; it picks its URL the same way as WebItemAssetBundle and
 * creates a plain CacheEntry.
 */
using System;
using lib;
using App.Avatars;
using App.Transforms;

public class WebItemWWW : WebItem
{
	public WebItemWWW (string fname, Action<WebItem> handler)
		: base(fname, handler)
	{
	}
	
	protected override CacheEntry _CreateCacheItem ()
	{
		var item = this.filename;
		// Bundle names are rejected here because they are handled by WebItemAssetBundle.
		Logger.Assert(! item.EndsWith(".unity3d"), "Invalid download type, filename= {0}", item);
		UnityEngine.WWW www;
		string url = Game.MakeUrl(item, this.isFnameMD5);
		if ((UnityEngine.Application.isEditor == false) && (DownloadPaths.RequiredVersion > DownloadPaths.GetLocalVersion() || !System.IO.File.Exists(url.Replace("file://", string.Empty))))
		{
			www = new UnityEngine.WWW(Game.MakeBackupUrl(item, this.isFnameMD5));
		}
		else
		{
			www = new UnityEngine.WWW(url);
		}
		return new CacheEntry(www, this.filename, false);
	}
	
	protected override void _Reconnect ()
	{
		// White-listed entries are never released, so the name comes off the list to let Dispose
		// free the cache entry. It goes back on the list before the item is passed to
		// Game.Reconnect.
		var isInWhiteList = WebItem.IsInWhiteList(this.filename);
		if (isInWhiteList)
		{
			WebItem.RemoveFromWhiteList(this.filename);
		}
		this.Dispose();
		if (isInWhiteList)
		{
		WebItem.AddToWhiteList(this.filename);
		}
		Game.Reconnect(this);
		UnityEngine.Debug.Log(filename + ": MD5 is error");
	}
	
	public override bool CheckMD5 ()
	{
		return true;
	}

	protected override bool _IsVersionCached ()
	{
		return false;
	}
}
