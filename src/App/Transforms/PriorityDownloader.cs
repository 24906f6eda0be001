/*
 * Downloads web items with up to two worker coroutines that serve two queues: items refreshed
 * during LoadPhase.Loading go to _theActiveQueue and all others go to _theIdleQueue. Workers pick
 * from the queues in a repeating three-step cycle and wait for each request by polling. Successful
 * items go to Handle. Failed items are rescheduled after a growing delay back into the queue they
 * came from, up to five retries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using lib;

using App.Avatars;


namespace App.Transforms
{
	//并发下载队列的前2个文件，其他文件的下载顺序为3个文件为一个循环
	public class PriorityDownloader : IWebItemProvider
	{
		private const int MAX_CONCURRENT_WORKERS_LIMIT = 2;
		private const int MAX_RETRY_NUMBER = 5;
		private const float MAX_PENALTY_TIME = 31.8f;
		private int _concurrentWorkersNumber;
		private Queue<WebItem> _theIdleQueue = new Queue<WebItem>();
		private Queue<WebItem> _theActiveQueue = new Queue<WebItem>();
		private WebItem[] _worker = new WebItem[MAX_CONCURRENT_WORKERS_LIMIT];
		private int _counter;
		
		public void Refresh (WebItem webItem, LoadPhase where)
		{
			if(webItem == null)
			{
				return;
			}


			var queue = where == LoadPhase.Loading ? _theActiveQueue : _theIdleQueue;
			AddTask(webItem, queue);
		}

		void AddTask (WebItem webItem, Queue<WebItem> queue)
		{
			Logger.Assert(null != webItem);
			queue.Enqueue(webItem);
			if(this._concurrentWorkersNumber < PriorityDownloader.MAX_CONCURRENT_WORKERS_LIMIT)
			{
				Game.StartCoroutine(this.CheckHandle());
			}
		}
		
		public List<WebItem> GetItems()
		{
			var items = new List<WebItem>();
			foreach (var item in this._worker) {
				if (item != null)
				{
					items.Add(item);
				}
			}
			foreach (var item in this._theIdleQueue) {
				items.Add(item);
			}
			foreach (var item in this._theActiveQueue) {
				items.Add(item);
			}
			return items;
		}

		WebItem PopIdleQueue(out Queue<WebItem> retryQueue)
		{
			for (var loopCounter = 0; loopCounter < 3; ++loopCounter) {
				// _counter steps 1, 2, 0, and so on. (4 >> _counter) & 1 is 0 for 1 and 2 and is 1
				// for 0 only when the shift gives 1, which happens at 2, so the picks run idle,
				// active, idle: one pick in three is from _theActiveQueue. An empty queue moves
				// the loop to the next step, so an item from either queue is found within three
				// tries.
				_counter = (_counter + 1) % 3;
				var bit = (4 >> _counter) & 1;
				Queue<WebItem> queue;
				if (bit == 0) {
					queue = this._theIdleQueue;
				} else {
					queue = this._theActiveQueue;
				}
				// When background download is off, every step uses _theIdleQueue, so items in
				// _theActiveQueue are not taken while it is off.
				if(! Game.IsBackgroundDownloadEnabled)
				{
					queue = this._theIdleQueue;
				}
				
				if (queue.Count > 0)
				{
					retryQueue = queue;
					return queue.Dequeue();
				}
			}
			
			retryQueue = null;
			return null;
		}

		private IEnumerator CheckHandle()
		{
			int idxCoroutine = this._concurrentWorkersNumber;
			
			_concurrentWorkersNumber++;
			

			while(true)
			{
				Queue<WebItem> retryQueue;
				WebItem item = PopIdleQueue(out retryQueue);
				
				if(null == item)
					break;
				
				if( !item.isCancelDownload)
				{
					UnityEngine.WWW www = item.CheckCreateWWW();
					this._worker[idxCoroutine] = item ;
					
					// Polls each frame until the request finishes or reports an error.
					while (!item.isDone && string.IsNullOrEmpty(item.error))
					{
						yield return null;
					}
					
					
					this._worker[idxCoroutine] = null;

					if(item.noerror)
					{
						item.Handle();
					}
					else if (item.retryNumber < MAX_RETRY_NUMBER)
					{
						Game.StartCoroutine(Retry(item, retryQueue));
					}
					else
					{
						item.isCancelDownload = true;
						Logger.Error("====<> Failed download, item={0}, exceed maxRetryNumber={1}", item, MAX_RETRY_NUMBER);
					}
					
				}
			}
			
			this._concurrentWorkersNumber--;
		}

		IEnumerator Retry (WebItem item, Queue<WebItem> retryQueue)
		{
			yield return new UnityEngine.WaitForSeconds(item.penaltyTime);
			// With penaltyTime at its default of 0, the waits before successive retries are 0, 1,
			// 3, 7 and 15 seconds, because each wait becomes twice the last plus one, capped at
			// 31.8.
			item.penaltyTime = Math.Min(MAX_PENALTY_TIME, item.penaltyTime * 2.0f + 1.0f);
			item.Retry();
			// AddTask is used because the original worker may have exited during the wait; it
			// starts a new worker when fewer than two are running.
			AddTask(item, retryQueue);
		}
	}
}
