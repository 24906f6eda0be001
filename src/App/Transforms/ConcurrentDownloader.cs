/*
 * Downloads queued web items in arrival order with up to two worker coroutines that share one
 * queue. Refresh enqueues an item and starts a worker when fewer than two are running. Each worker
 * dequeues until the queue is empty, records its current item in a slot so GetItems can list it,
 * waits for the request and calls Handle whether or not the request failed. Cancelled items are
 * dropped when dequeued.
 */
using System.Collections;
using System.Collections.Generic;
using App.Avatars;

namespace App.Transforms
{
	//并发下载所有等待队列的文件,最大并行下载为2
	public class ConcurrentDownloader : IWebItemProvider
	{
		private const int MAX_CONCURRENT_WORKERS_LIMIT = 2;
		private int _concurrentWorkersNumber;
		private Queue<WebItem> _theDownLoadAllFileQueue = new Queue<WebItem>();
		private WebItem[] _activeDownLoadAllFileTasks = new WebItem[MAX_CONCURRENT_WORKERS_LIMIT];
		public void Refresh (WebItem webItem, LoadPhase where)
		{
			if(webItem == null)
			{
				return;
			}

			this._theDownLoadAllFileQueue.Enqueue(webItem);
			if(this._concurrentWorkersNumber < ConcurrentDownloader.MAX_CONCURRENT_WORKERS_LIMIT)
			{
				Game.StartCoroutine(this.CheckHandle());
			}
		}
		
		public List<WebItem> GetItems()
		{
			var items = new List<WebItem>();
			foreach (var activeItem in this._activeDownLoadAllFileTasks) {
				if (activeItem != null)
				{
					items.Add(activeItem);
				}
			}
			foreach (var idleItem in this._theDownLoadAllFileQueue) {
				items.Add(idleItem);
			}
			
			return items;
		}
		
		private IEnumerator CheckHandle()
		{
			// The slot index is the worker count when the worker starts: 0 for the first worker, 1
			// for the second.
			int idxCoroutine = this._concurrentWorkersNumber;
			
			_concurrentWorkersNumber++;
			
			while ( this._theDownLoadAllFileQueue.Count > 0 )
			{
				WebItem item = this._theDownLoadAllFileQueue.Dequeue();
				if( !item.isCancelDownload)
				{
					UnityEngine.WWW www = item.CheckCreateWWW();
					this._activeDownLoadAllFileTasks[idxCoroutine] = item;
							
					if( !item.isDone)
					{
						yield return www;
					}
							
					this._activeDownLoadAllFileTasks[idxCoroutine] = null;
							
					item.Handle();			
				}
			}
			
			this._concurrentWorkersNumber--;
		}
	}
}
