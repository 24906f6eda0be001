/*
 * WebItem for asset bundles. It creates its request from Game.MakeUrl, or from Game.MakeBackupUrl
 * outside the editor when the required version is above the local one or the local file is
 * missing. It marks its CacheEntry as a bundle so that disposal unloads it.
 */
using System;
using lib;
using App.Avatars;
using App.Transforms;

public class WebItemAssetBundle : WebItem
{
	public WebItemAssetBundle (string fname, Action<WebItem> handler)
		: base(fname, handler)
	{
	}
	protected override CacheEntry _CreateCacheItem ()
	{
		var item = this.filename;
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
		return new CacheEntry(www, this.filename, true);
	}
	
	protected override bool _IsVersionCached ()
	{
		var url = Game.MakeUrl(this.filename, this.isFnameMD5);
		var bcached = UnityEngine.Caching.IsVersionCached(url, 0);
		return bcached;
	}

	protected override void _Reconnect ()
	{
	}
}
