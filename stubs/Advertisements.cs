// Stand-in for Unity Ads (not its code): no placement is ready unless a test's own call makes it so;
// a ready placement reports Finished, any other Failed.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished,
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		internal static HashSet<string> ready = new HashSet<string>();

		/// <summary>Test only: makes a placement ready.</summary>
		public static void MakeReady(string placementId)
		{
			ready.Add(placementId);
		}

		public static bool IsReady(string placementId)
		{
			return ready.Contains(placementId);
		}

		public static void Show(string placementId, ShowOptions showOptions)
		{
			Console.WriteLine("Ad " + placementId);
			showOptions.resultCallback(IsReady(placementId) ? ShowResult.Finished : ShowResult.Failed);
		}
	}
}
