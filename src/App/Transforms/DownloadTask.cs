namespace App.Transforms
{
	/// <summary>
	/// A job on one downloaded file: it is given the file's md5 and reports to its callback whether the
	/// file is good.
	/// </summary>
	public class DownloadTask
	{
		protected string fileName;
		protected ResourceUpdater.CompletionCallback onDone;

		public DownloadTask(string name, ResourceUpdater.CompletionCallback callback)
		{
			fileName = name;
			onDone = callback;
		}

		public virtual void ProcessFile(string md5)
		{
			onDone(VerifyFile(md5, fileName), fileName);
		}

		public virtual bool VerifyFile(string md5, string name)
		{
			return true;
		}
	}
}
