// Stand-in for the ad SDK: ad services are not rebuilt here. A request fails (its Failed event)
// while there is no network, else the ad is ready at once; showing it raises Opened, Rewarded for
// a rewarded video, then Closed, and the ad is used up.
using System;
using UnityEngine;

public class CMPAdmobManager
{
	public enum BannerViewSize { Normal }

	public enum BannerViewPostion { Bottom }

	public static CMPAdmobManager Instance = new CMPAdmobManager();

	// Nothing closes the banner here, so nothing raises OnBannerAdClosed.
	public event EventHandler OnBannerAdClosed;
	public event EventHandler OnInterstitialAdFailed, OnInterstitialAdOpened, OnInterstitialAdClosed;
	public event EventHandler OnRewardBasedVideoAdFailed, OnRewardBasedVideoAdOpened, OnRewardBasedVideoAdClosed, OnRewardBasedVideoAdRewarded;

	private bool _interstitialReady, _rewardedVideoReady;

	public void RequestBanner(BannerViewSize size, BannerViewPostion position, bool allowAllAds)
	{
		Console.WriteLine("[CMPAdmob] banner " + size + " at " + position);
	}

	public void HiddenBannerView()
	{
		Console.WriteLine("[CMPAdmob] banner hidden");
	}

	public void ReportAdmobAd(string name, int type, int step, bool result, int value, bool test)
	{
		Console.WriteLine("[CMPAdmob] report " + name + " step " + step);
	}

	public void RequestInterstitialAd(bool allowAllAds)
	{
		Console.WriteLine("[CMPAdmob] interstitial requested");
		_interstitialReady = Load(OnInterstitialAdFailed);
	}

	public void RequestRewardedVideoAd(bool allowAllAds)
	{
		Console.WriteLine("[CMPAdmob] rewarded video requested");
		_rewardedVideoReady = Load(OnRewardBasedVideoAdFailed);
	}

	private bool Load(EventHandler failed)
	{
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			return true;
		}
		failed?.Invoke(this, EventArgs.Empty);
		return false;
	}

	public bool IsInterstitialReady()
	{
		return _interstitialReady;
	}

	public bool IsRewardedVideoReady()
	{
		return _rewardedVideoReady;
	}

	public void ShowInterstitialAd()
	{
		_interstitialReady = false;
		Show("interstitial", OnInterstitialAdOpened, null, OnInterstitialAdClosed);
	}

	public void ShowRewardedVideoAd()
	{
		_rewardedVideoReady = false;
		Show("rewarded video", OnRewardBasedVideoAdOpened, OnRewardBasedVideoAdRewarded, OnRewardBasedVideoAdClosed);
	}

	private void Show(string ad, EventHandler opened, EventHandler rewarded, EventHandler closed)
	{
		Console.WriteLine("[CMPAdmob] " + ad + " shown");
		opened?.Invoke(this, EventArgs.Empty);
		rewarded?.Invoke(this, EventArgs.Empty);
		closed?.Invoke(this, EventArgs.Empty);
	}
}
