/*
 * Holds one manifest download: its source URL, its target path and the WWW that fetches it.
 * IsComplete means finished without error; HasError means finished with no asset bundle.
 */
using System.Collections;
using UnityEngine;

namespace App.Transforms
{
	public class DownloadTask2
	{
		public WWW Www;
		public string SourceUrl;
		public string DestinationPath;
		
		public IEnumerator WaitUntilDone()
		{
			while ( ! IsComplete() )
			{
				yield return null;
			}
		}
		
		public bool IsComplete()
		{
			return this.Www != null && this.Www.isDone && this.Www.error == null;
		}
		
		public bool HasError()
		{
			return this.Www != null && this.Www.isDone  &&  null == this.Www.assetBundle;
		}
		
		public override string ToString ()
		{
			return string.Format ("srcFileName={0}, dstFileName={1}", SourceUrl, DestinationPath );
		}
		
	}
}
