/*
 * Decides on each ShowAds call whether to raise the ad event or a one-time rate-us prompt. A call
 * counter kept in PlayerPrefs is compared with showAdsCount. When the NoADS pref is not set and
 * the count is reached, the counter resets and onAdsToShow fires. Otherwise the player's rank
 * picks a rate-us milestone, which Banner fires only once. ShowAds reads Instance, so Awake must
 * have run first.
 */
using UnityEngine;

public class AdsFinalCheck : MonoBehaviour
{
	public	static	AdsFinalCheck	Instance;

	public	static event ToShow onRateUsToShow;
	public	static event ToShow onHHBanerToShow;
	public	static event ToShow onAdsToShow;

	public void OnDestroy()
	{
		Instance = null;
	}

	public void Awake()
	{
		Instance = this;
	}

	private void AdsShowResult(UnityEngine.Advertisements.ShowResult result)
	{
		if (onAdsToShow != null)
			onAdsToShow();
	}

	int showAdsCount=1; 
	internal static void ShowAds()
	{

		bool noAds= PlayerPrefs.GetInt("NoADS", 0) == 1;
		int tekCount = PlayerPrefs.GetInt("FinalCheckAdsCount", 0) + 1;
		// With showAdsCount at 1, tekCount is at least 1, so the counter returns to 0 and the ad
		// branch runs whenever NoADS isn't 1.
		PlayerPrefs.SetInt("FinalCheckAdsCount", tekCount == Instance.showAdsCount ? 0 : tekCount);

		Debug.LogFormat("NoADS={0}, tekCount={1}, showAdsCount={2}", noAds, tekCount, Instance.showAdsCount);

		if (!noAds && tekCount >= Instance.showAdsCount) {
			PlayerPrefs.SetInt("FinalCheckAdsCount", 0);
			if (onAdsToShow != null) {
				Debug.LogError("[devuser]onAdsToShow");
				onAdsToShow();
			}
		}
		else {
			// Ranks are tested from high to low so only one milestone is tried: rank 8 uses the
			// key RateUs13.
			if (GameEnvironment.Rank >= 17) {
				Banner(21, "RateUs", onRateUsToShow);
			}
			else if (GameEnvironment.Rank >= 7) {
				Banner(13, "RateUs", onRateUsToShow);
			}
			else if (GameEnvironment.Rank >= 3) {
				Banner(5, "RateUs", onRateUsToShow);
			} 

		}
	}

	/// <summary>
	/// Each rank key fires its handler at most once, because the flag is stored before the handler
	/// is called.
	/// </summary>
	private static void Banner(int rank, string Param, ToShow OnShow)
	{
		if (PlayerPrefs.GetInt("RateUs" + rank.ToString(), 0) == 0) {
			PlayerPrefs.SetInt("RateUs" + rank.ToString(), 1);
			if (OnShow != null)
				OnShow();
		}
	}
}
