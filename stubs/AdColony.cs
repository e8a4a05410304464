// Stand-in for the AdColony video ad plug-in: it shows no ad. It holds the game's three callbacks,
// and a rewarded video only raises them: started, finished, then the result it is given.
using System;

public static class AdColony {
	public static Action OnVideoStarted;
	public static Action OnVideoFinished;
	public static Action<bool, string, int> OnV4VCResult;

	public static void PlayRewardedVideo(bool success, int amount) {
		OnVideoStarted();
		OnVideoFinished();
		OnV4VCResult(success, "coins", amount);
	}
}
