/*
 * Downloads queued web items strictly one at a time, in arrival order, with a single worker
 * coroutine. Refresh enqueues an item and starts the worker if it isn't running. The worker polls
 * each request until it finishes or reports an error, then calls Handle on success. On failure it
 * schedules Retry, which waits penaltyTime, lengthens the next wait and queues the item again
 * through Refresh. After five retries the item is marked cancelled and logged, and cancelled items
 * are skipped when dequeued.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Avatars;

namespace App.Transforms
{
	//逐个下载等待队列的文件,失败后延时重试
	public class RetryingDownloader : IWebItemProvider
	{
		private const int MAX_CONCURRENT_WORKERS_LIMIT = 1;
		private const int MAX_RETRY_NUMBER = 5;
		private const float MAX_PENALTY_TIME = 31.8f;
		private int _concurrentWorkersNumber;
		private Queue<WebItem> _theWaitingQueue = new Queue<WebItem>();
		private WebItem[] _worker = new WebItem[MAX_CONCURRENT_WORKERS_LIMIT];

		public void Refresh (WebItem webItem, LoadPhase where)
		{
			if(webItem == null)
			{
				return;
			}

			this._theWaitingQueue.Enqueue(webItem);
			if(this._concurrentWorkersNumber < RetryingDownloader.MAX_CONCURRENT_WORKERS_LIMIT)
			{
				Game.StartCoroutine(this.CheckHandle());
			}
		}

		public List<WebItem> GetItems()
		{
			var items = new List<WebItem>();
			foreach (var activeItem in this._worker) {
				if (activeItem != null)
				{
					items.Add(activeItem);
				}
			}
			foreach (var waitingItem in this._theWaitingQueue) {
				items.Add(waitingItem);
			}

			return items;
		}

		private IEnumerator CheckHandle()
		{
			int idxCoroutine = this._concurrentWorkersNumber;

			_concurrentWorkersNumber++;

			while ( this._theWaitingQueue.Count > 0 )
			{
				WebItem item = this._theWaitingQueue.Dequeue();
				if( !item.isCancelDownload)
				{
					UnityEngine.WWW www = item.CheckCreateWWW();
					this._worker[idxCoroutine] = item;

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
						Game.StartCoroutine(Retry(item));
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

		IEnumerator Retry (WebItem item)
		{
			yield return new UnityEngine.WaitForSeconds(item.penaltyTime);
			// With penaltyTime at its default of 0, the successive waits are 0, 1, 3, 7 and 15
			// seconds, because each becomes twice the last plus one, capped at 31.8.
			item.penaltyTime = Math.Min(MAX_PENALTY_TIME, item.penaltyTime * 2.0f + 1.0f);
			item.Retry();
			// The LoadPhase argument is ignored here. Refresh is used because the worker may have
			// exited during the wait.
			Refresh(item, LoadPhase.Done);
		}
	}
}
