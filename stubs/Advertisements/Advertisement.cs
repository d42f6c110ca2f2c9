// Stand-in for the Unity Ads service (no ads here): every placement is ready and every ad is watched to the end at once.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool IsReady(string placementId = null) { return true; }

		public static void Show(string placementId = null, ShowOptions showOptions = null)
		{
			Debug.Log("Ad shown: " + (placementId ?? "video"));
			if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(ShowResult.Finished);
		}
	}
}
