using System.Collections;

namespace App.Avatars
{
	/// <summary>
	/// Waits, once a frame, until a check on a context object passes, then runs a callback on it.
	/// A loader passed back to Load is reused: it takes the new context and callbacks, so one
	/// object has only one wait running. Cancel stops the wait before the callback runs.
	/// </summary>
	public class AsyncLoader
	{
		public delegate bool Callback(object context);

		private object context;

		private Callback isReady;

		private Callback onReady;

		private bool running;

		/// <summary>
		/// Counts the waits started; a wait left behind by Cancel sees a newer count and ends.
		/// </summary>
		private int generation;

		private AsyncLoader()
		{
		}

		/// <summary>
		/// Starts a wait, or hands a pending one the new context and callbacks. A null check counts
		/// as ready. The wait ends when onReady returns true; false waits for the check again.
		/// </summary>
		public static AsyncLoader Load(AsyncLoader loader, object context, Callback isReady, Callback onReady)
		{
			if (loader == null)
			{
				loader = new AsyncLoader();
			}
			loader.context = context;
			loader.isReady = isReady;
			loader.onReady = onReady;
			if (!loader.running)
			{
				loader.running = true;
				loader.generation++;
				Game.StartCoroutine(loader.Wait(loader.generation));
			}
			return loader;
		}

		public static void Cancel(AsyncLoader loader)
		{
			if (loader != null)
			{
				loader.running = false;
				loader.context = null;
				loader.isReady = null;
				loader.onReady = null;
			}
		}

		private IEnumerator Wait(int started)
		{
			while (this.running && this.generation == started)
			{
				if (this.isReady == null || this.isReady(this.context))
				{
					Callback callback = this.onReady;
					if (callback == null || callback(this.context))
					{
						this.running = false;
						yield break;
					}
				}
				yield return null;
			}
		}
	}
}
