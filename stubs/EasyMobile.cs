// Stand-in for the EasyMobile SDK (ads and in-app purchase). It shows no ad and takes no payment:
// ads are ready unless a caller says not, and end at once; the ad removal is kept in PlayerPrefs,
// and a purchase fails unless a test has set the store to answer paid.
using System;
using UnityEngine;

namespace EasyMobile {

	public enum BannerAdPosition { Bottom }

	public enum InterstitialAdNetwork { None }

	public enum RewardedAdNetwork { None }

	public class AdPlacement {
		public static readonly AdPlacement Default = new AdPlacement();
	}

	public class IAPProduct {
		public string Name { get; internal set; }
	}

	public static class RuntimeManager {
		static bool initialized;

		public static bool IsInitialized() {
			return initialized;
		}

		public static void Init() {
			initialized = true;
		}
	}

	public static class Advertising {
		public static event Action<InterstitialAdNetwork, AdPlacement> InterstitialAdCompleted;
		public static event Action<RewardedAdNetwork, AdPlacement> RewardedAdCompleted;
		public static event Action<RewardedAdNetwork, AdPlacement> RewardedAdSkipped;

		//Set by a caller to have the next rewarded ads reported skipped
		public static bool rewardedAdSkipped;

		//Set by a caller to have no rewarded ad ready
		public static bool rewardedAdReady = true;

		public static bool IsAdRemoved() {
			return PlayerPrefs.GetInt("EasyMobile_AdRemoved") != 0;
		}

		public static void RemoveAds() {
			PlayerPrefs.SetInt("EasyMobile_AdRemoved", 1);
			PlayerPrefs.Save();
		}

		public static void ShowBannerAd(BannerAdPosition position) {
			if (!IsAdRemoved())
				Debug.Log("Banner ad at " + position);
		}

		public static bool IsRewardedAdReady() {
			return rewardedAdReady;
		}

		public static bool IsInterstitialAdReady() {
			return true;
		}

		public static void ShowInterstitialAd() {
			if (!IsAdRemoved())
				InterstitialAdCompleted?.Invoke(InterstitialAdNetwork.None, AdPlacement.Default);
		}

		public static void ShowRewardedAd() {
			(rewardedAdSkipped ? RewardedAdSkipped : RewardedAdCompleted)?.Invoke(RewardedAdNetwork.None, AdPlacement.Default);
		}
	}

	public static class InAppPurchasing {
		public static event Action<IAPProduct> PurchaseCompleted;
		public static event Action<IAPProduct> PurchaseFailed;

		//Only a test sets this
		public static bool paid;

		public static void Purchase(string productName) {
			(paid ? PurchaseCompleted : PurchaseFailed)?.Invoke(new IAPProduct { Name = productName });
		}
	}
}
