// Stand-in for the ad network, which is not rebuilt: an ad that would show prints a line, and a
// rewarded ad counts as watched.
using System;

public class Ads {
	public static Ads Instance = new Ads();
	public void ShowAd() => Console.WriteLine("ad: an interstitial ad would show here");
	public bool ShowRewAd() {
		Console.WriteLine("ad: a rewarded ad would show here; counted as watched");
		return true;
	}
}
