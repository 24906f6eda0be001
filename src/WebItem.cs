/*
 * Base for one downloadable file that shares its WWW request with other items of the same name
 * through a static LRU cache of CacheEntry objects. CheckCreateWWW attaches the item to a cache
 * entry and creates the request through the subclass's _CreateCacheItem. The TheCacheItem setter
 * keeps the entry's reference count equal to the number of items attached to it. A downloader
 * polls isDone or error and then calls Handle, which calls _Reconnect when the MD5 check fails and
 * otherwise runs the handler once. Retry and Dispose detach the item and drop the entry from the
 * cache so that a new request gets made.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using lib;
using App.Avatars;
using App.Transforms;


public abstract class WebItem : IDisposable, IEquatable<WebItem>
{
	/// <summary>
	/// One static cache serves all WebItem subclasses, so a WebItemWWW and a WebItemAssetBundle
	/// with the same file name share an entry.
	/// </summary>
	private static LRUCache _mWebCache = new LRUCache(50);
	/// <summary>
	/// Names on this list are never released from the cache, because CacheEntry.IsActive is false
	/// for them.
	/// </summary>
	private static HashSet<string> _whiteList = new HashSet<string>();

	public static bool Compare (WebItem lt, WebItem rt)
	{
		// Two nulls, or two items with the same url, count as equal; null against an item is equal
		// only when that item's base name is "orig". url is empty while an item has no request, so
		// two items without requests always compare equal.
		if (lt == null && rt != null) {
			if (FileNameHelper.GetBaseName(rt.filename) == "orig")
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		if (lt != null && rt == null ) {
			if (FileNameHelper.GetBaseName(lt.filename) == "orig")
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		if (lt != null && rt != null && lt.url != rt.url ) {
			return false;
		}
		return true;
	}

	public enum LocationKind : int
	{
		Done,
		Cached,
		NotCached
	}

	private UnityEngine.WWW _web;
	private CacheEntry _theCacheItem;
	private string _fname;
	private Action<WebItem> _handler;
	private bool _isDisposed;
	protected abstract CacheEntry _CreateCacheItem ();
	protected abstract bool _IsVersionCached ();
	protected abstract void _Reconnect ();
	
	public WebItem (string fname, Action<WebItem> handler)
	{
		_fname = fname;
		_handler = handler;
	}
	~WebItem ()
	{
		Game.FinalizeObject(this);
	}

	public void Dispose ()
	{
		this.Dispose(true);
		GC.SuppressFinalize (this);
	}
	
	protected virtual void Dispose (bool isDisposing)
	{
		if ( this._isDisposed )
		{
			return;
		}
		
		// Setting TheCacheItem to null first releases this item's own reference, so IsActive then
		// tells whether any other item still uses the entry; only if none does is the entry
		// disposed and removed from the cache.
		var item = this.TheCacheItem;
		this.TheCacheItem = null;
		if ( null != item && item.IsActive())
		{
			item.Dispose();
			_mWebCache.Remove(_fname);
		}
		this._isDisposed = true;
	}
	
	public static void AddToWhiteList (string fname)
	{
 		_whiteList.Add(fname);
	}

	public static void RemoveFromWhiteList (string fname)
	{
		_whiteList.Remove(fname);
	}
	
	public static bool IsInWhiteList (string fname)
	{
		return _whiteList.Contains(fname);
	}

	public LocationKind GetLocation ()
	{
		// With no request yet, the item looks up the shared cache, so it can report Done for a
		// request another item started.
		if (_web == null)
		{
			this.TheCacheItem = _mWebCache.Get(_fname);
		}
		
		if (this.isDone)
		{
			return LocationKind.Done;
		}
		else if (this._IsVersionCached())
		{
			return LocationKind.Cached;
		}
		return LocationKind.NotCached;
	}
	
	public UnityEngine.WWW CheckCreateWWW ()
	{
		if (this._web == null)
		{
			// _isDisposed is reset so that an item disposed earlier can be disposed again after it
			// reattaches.
			this.TheCacheItem = _mWebCache.SetDefault(this._fname, this._CreateCacheItem);
			this._isDisposed = false;
		}
		return this._web;
	}

	public void Retry ()
	{
		// Detaching the item and removing the entry makes the next CheckCreateWWW build a fresh
		// request instead of reusing the failed one.
		this.TheCacheItem = null;
		_mWebCache.Remove(this._fname);
		this.retryNumber++;
	}
	
	public bool Handle ()
	{
		// Before the request finishes, both checks fail and false is returned. A finished item
		// that fails the MD5 check goes to _Reconnect instead of the handler.
		if (!this.isHandled && this.isDone && !this.CheckMD5()) {
			this._Reconnect();
			return false;
		}
		
		if (!this.isHandled && this.isDone)
		{
			if (null != _handler) {
				try {
					_handler(this);
				} catch (Exception ex) {
					Logger.Error("filename={0}, ex={1}", filename, ex);
				}
			}
			// The flag is set even when the handler threw, so the handler runs at most once.
			this.isHandled = true;
		}
		
		return this.isHandled;
	}
	
	public virtual bool CheckMD5 ()
	{
		return true;
	}
	
	private IEnumerator _lpfnWaitForDownload ()
	{
		// The coroutine ends once the item is cancelled, disposed or handled.
		while (!this.isCancelDownload && (!this._isDisposed && !this.isHandled)) {
			yield return null;
		}
	}

	public UnityEngine.Coroutine WaitForDownload ()
	{
		return Game.StartCoroutine(this._lpfnWaitForDownload());
	}
	
	public override string ToString ()
	{
		return string.Format ("Type={0}, filename={1}, retryNumber={2}, GetLocation()={3}, isDone={4}, isHandled={5}, web_error={6}, url={7}, isCancelDownload={8}", this.GetType().ToString(), this.filename, this.retryNumber.ToString(), this.GetLocation().ToString(), this.isDone.ToString(), this.isHandled.ToString(), this.error, this.url, this.isCancelDownload.ToString() );
	}
	
	public override int GetHashCode ()
	{
		if (_fname != null) {
			return _fname.GetHashCode();
		}
		return string.Empty.GetHashCode();
	}

	public bool  Equals (WebItem right)
	{
		if (right == null || _fname == null) {
			return false;
		}
		// Items with the same name but different cancel flags are unequal. GetHashCode uses only
		// the name, so equal items still hash alike.
		if (isCancelDownload != right.isCancelDownload)
			return false;
		return _fname.Equals(right._fname);
	}
	
	public override bool Equals (System.Object right)
	{
		if (object.ReferenceEquals(right, null)) {
			return false;
		}
		if (ReferenceEquals(this, right)) {
			return true;
		}
		var obj = right as WebItem;
		if (obj != null) {
			return this.Equals (obj);
		}
		return false;
	}
	
	/// <summary>
	/// Every assignment releases the previous entry and adds a reference on the new one, keeping
	/// the CacheEntry counter in step with the attached items; _web always mirrors the attached
	/// entry's request, or is null.
	/// </summary>
	private CacheEntry TheCacheItem {
		set {
			if (_theCacheItem != null){
				_theCacheItem.ReleaseReference();
			}
			
			_theCacheItem = null;
			_web = null;
			
			if (null != value){
				_theCacheItem = value;
				_web = _theCacheItem.GetWWW();
				_theCacheItem.AddReference();
			}
		}
		get {
			return _theCacheItem;
		}
	}

	//-------------------------------------------------------
	// Methods from WWW
	//-------------------------------------------------------
	public UnityEngine.AudioClip GetAudioClip (bool threeD)
	{
		return this._web == null ? null : this._web.GetAudioClip(threeD);
	}
	public UnityEngine.AudioClip GetAudioClip (bool threeD, bool stream)
	{
		return this._web == null ? null : this._web.GetAudioClip(threeD, stream);
	}
	public UnityEngine.AudioClip GetAudioClip (bool threeD, bool stream, UnityEngine.AudioType audioType)
	{
		return this._web == null ? null : this._web.GetAudioClip(threeD, stream, audioType);
	}
	public void LoadImageIntoTexture (UnityEngine.Texture2D tex)
	{
		if (this._web == null)
			return;
		this._web.LoadImageIntoTexture(tex);
	}
	public void LoadUnityWeb ()
	{
		if (this._web == null)
			return;
		this._web.LoadUnityWeb();
	}

	/// <summary>
	/// text, bytes, texture, textureNonReadable and assetBundle read _web directly and need an
	/// attached request.
	/// </summary>
	public string text {
		get { return this._web.text; }
	}
	public byte[] bytes {
		get { return this._web.bytes; }
	}
	public string error {
		// Gives a non-empty text when there is no request, so the downloaders' wait loops, which
		// stop on a non-empty error, also end.
		get { return this._web == null ? "_web is null" : this._web.error; }
	}
	public UnityEngine.Texture2D texture {
		get { return this._web.texture; }
	}
	public UnityEngine.Texture2D textureNonReadable {
		get { return this._web.textureNonReadable; }
	}
	public bool isDone {
		get { return this._web != null && this._web.isDone; }
	}
	public float progress {
		get { return this._web == null ? 0.0f : this._web.progress; }
	}
	public float uploadProgress {
		get { return this._web == null ? 0.0f : this._web.uploadProgress; }
	}
	public string url {
		// Empty until a request is attached; after that it is the file name, not the request's
		// URL.
		get { return this._web == null ? string.Empty : this._fname; }
	}
	public UnityEngine.AssetBundle assetBundle {
		get { return this._web.assetBundle; }
	}
	
	// new methods
	public bool noerror {
		// True only when a request exists and its error is null; the downloaders read it after
		// their wait loop ends.
		get { return this._web != null && null == this._web.error; }
	}
	public string filename {
		get { return this._fname; }
	}
	public int retryNumber {
		get ; private set ;
	}

	public float penaltyTime {
		get ;
		set ;
	}
	public bool isCancelDownload {
		get;
		set;
	}

	public bool isHandled {
		get ; private set ;
	}

	public bool isNullHandler {
		get { return null == _handler; }
	}
	
	public bool isFnameMD5 {
		get ;
		set ;
	}
}
