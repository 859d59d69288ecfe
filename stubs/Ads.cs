// Stand-ins for the two ad SDKs: the AdsSupport component on the object "MobileCore" and
// ConsoliAds.Instance. Each call prints what would be shown or logged; nothing goes to a network.
using System;
using UnityEngine;

public class AdsSupport : MonoBehaviour
{
	void Start() { DontDestroyOnLoad(gameObject); }
	public void showInterstitial() { Console.WriteLine("Ad: interstitial"); }
	public void showStickeez() { Console.WriteLine("Ad: banner shown"); }
	public void hideStickeez() { Console.WriteLine("Ad: banner hidden"); }
}

public class ConsoliAds
{
	public static ConsoliAds Instance = new ConsoliAds();
	public void ShowAd(int sceneIndex) { Console.WriteLine("Ad: scene " + sceneIndex); }
	public void LogScreen(string screen) { Console.WriteLine("Ad log: " + screen); }
}
