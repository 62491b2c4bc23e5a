// Stand-in for the ad mediator: an interstitial is not shown, only told on the console.
public static class AdMediator {
	public static void showInterstitial() {
		System.Console.WriteLine("[interstitial]");
	}
}
