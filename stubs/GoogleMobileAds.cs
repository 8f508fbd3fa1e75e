// Stand-in for Google's ad SDK (GoogleMobileAds.Api): no ad network is reached. A load succeeds at once,
// and showing an ad writes its unit id to the console.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	public class Reward : EventArgs
	{
		public string Type;
		public double Amount;
	}

	public class RewardBasedVideoAd
	{
		public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

		public event EventHandler<EventArgs> OnAdLoaded;
#pragma warning disable CS0067 // a load here never fails, and no ad leaves the application
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdLeavingApplication;
#pragma warning restore CS0067
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;

		private string adUnitId;
		private bool loaded;

		public void LoadAd(AdRequest request, string adUnitId)
		{
			this.adUnitId = adUnitId;
			loaded = true;
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		// The viewer watches the whole video, so it is rewarded before it closes.
		public void Show()
		{
			if (loaded) {
				loaded = false;
				Console.WriteLine("[ad] rewarded video " + adUnitId + " shown");
				OnAdOpening?.Invoke(this, EventArgs.Empty);
				OnAdStarted?.Invoke(this, EventArgs.Empty);
				// Every reward here is 100 coins, and the events come one after another in a
				// single call, whereas the real SDK reports the type and amount set for the ad
				// unit and raises each event as the viewer watches.
				OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 100 });
				OnAdClosed?.Invoke(this, EventArgs.Empty);
			}
		}
	}

	public class InterstitialAd
	{
		private readonly string adUnitId;
		private bool loaded;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			loaded = true;
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			if (loaded) {
				loaded = false;
				Console.WriteLine("[ad] interstitial " + adUnitId + " shown");
			}
		}
	}
}
