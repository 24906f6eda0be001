/*
 * Wraps one WWW request with a reference count so that several web items can share it and it is
 * released only when nothing holds it. WebItem's TheCacheItem setter calls AddReference and
 * ReleaseReference. Disposal unloads a finished bundle, keeping its loaded assets, and disposes
 * the request only while IsActive is true, meaning a zero count and a file name off the white
 * list.
 */
using System;
using UnityEngine;
using lib;
using App.Avatars;

namespace App.Transforms
{
	public class CacheEntry : IDisposable, ILease
	{
	    private WWW _www;
	    private bool _isBundle;
		private int _counter;
		private bool _isInWhiteList;
		private bool _isDispose;
		private string _filename;
		
	    public  CacheEntry (WWW www, string filename, bool isBunlde)
	    {
	        this._www = www;
			this._isBundle = isBunlde;
			this._isInWhiteList = WebItem.IsInWhiteList(filename);
			this._filename = filename;
	    }

		public void Dispose ()
		{
			DisposeResources(true);
	        GC.SuppressFinalize(this);
		}

		protected virtual void DisposeResources (bool isDisposing)
		{
			// _isDispose is set even when IsActive was false, so after the first call later calls
			// do nothing.
			if (this._isDispose) {
				return;
			}
	        if (null != this._www && this.IsActive())
	        {
				if ( this._isBundle && this._www.isDone && this._www.error == null)
				{
					var bundle = this._www.assetBundle;
					if (null != bundle)
					{
						bundle.Unload(false);
					}
				}
				
				this._www.Dispose();
				this._www = null;
	        }
			this._isDispose = true;
		}

		public void AddReference(){
			System.Threading.Interlocked.Increment(ref _counter);
		}
		
		public void ReleaseReference(){
			System.Threading.Interlocked.Decrement(ref _counter);
		}
		
		public bool IsActive ()
		{
			return this._counter == 0 && ! this._isInWhiteList;
		}

		public override string ToString ()
		{ 
			return string.Format("_filename ={0}, _isBundle={1}, _counter={2}, _isInWhiteList={3}, url={4}", _filename, _isBundle.ToString(), _counter.ToString(), _isInWhiteList.ToString(), _www.url );
		}

		public WWW GetWWW ()
		{
			return _www;
		}
	}
}
