/*
 * Keeps a daily rewarded-ad schedule on the GameEnvironment.DataBase.AdsTime instance. Current is
 * the index of the next TimeLine step, and LastShow is the time of the last counted view.
 * NextShowTime reports the seconds until the next view is allowed, and NextShowCoins gives the
 * reward for it. ShowAds plays a Heyzap incentivized ad whose listener passes its result to
 * HandleShowResult. HandleShowResult advances the schedule and raises OnAdsShow with whether the
 * view finished.
 */
using UnityEngine;
using System;

public class AdsTimeLine : MonoBehaviour
{
	public		AdsTime[]	TimeLine;

	internal	int			Current;
	internal	DateTime	LastShow;

	internal static event AdsShow OnAdsShow;


	internal static int NextShowTime()
	{
		AdsTimeLine al = GameEnvironment.DataBase.AdsTime;
		// A last show on an earlier calendar day resets the step, so the schedule restarts each
		// day.
		if (al.LastShow.Date < DateTime.Now.Date) {
			al.Current = 0;
		}

		if (al.Current < al.TimeLine.Length) {
			AdsTime at =al.TimeLine[al.Current];
			long dtTick = DateTime.Now.Ticks - al.LastShow.Ticks;
			TimeSpan ts = new TimeSpan(dtTick);
			// The cooldown is a fixed 1200 seconds from LastShow: 300 seconds after a show this
			// returns 900, and past 20 minutes it returns 0.
			int deltaTimeSecond = 1200;
			return Mathf.Max(0, (int)(deltaTimeSecond - ts.TotalSeconds));
		} else {
			// Once every step is used, the wait runs to midnight after LastShow's date; right
			// after a show at 22:00 this is about 7200 seconds.
			DateTime dt = al.LastShow.Date.AddHours(24);
			TimeSpan ts = new TimeSpan(dt.Ticks - DateTime.Now.Ticks);
			return (int)ts.TotalSeconds;
		}
	}

	internal static int NextShowCoins()
	{
		AdsTimeLine al = GameEnvironment.DataBase.AdsTime;
		// Past the end of the schedule, the first step's reward is reported, which is the amount
		// paid after the daily reset.
		if (al.Current >= al.TimeLine.Length) {
			return al.TimeLine[0].Coins;
		} else {
			AdsTime at =al.TimeLine[al.Current];
			return at.Coins;
		}
	}
		
	internal static void ShowAds()
	{
		AdsTimeLine tl = GameEnvironment.DataBase.AdsTime;

		// Any display state other than incentivized_result_complete is passed on as Failed, so
		// only completed views advance the schedule.
		Heyzap.HZIncentivizedAd.SetDisplayListener(delegate (string state, string tag) {

			if (state.Equals("incentivized_result_complete"))
			{
				tl.HandleShowResult(UnityEngine.Advertisements.ShowResult.Finished);
			}
			else
			{
				tl.HandleShowResult(UnityEngine.Advertisements.ShowResult.Failed);
			}

		});

		Heyzap.HZIncentivizedAd.Show();
	}

	void HandleShowResult (UnityEngine.Advertisements.ShowResult result)
	{
		// Skipped would also advance Current and LastShow; only Failed leaves the schedule
		// unchanged.
		if (result != UnityEngine.Advertisements.ShowResult.Failed) {
			AdsTimeLine tl = GameEnvironment.DataBase.AdsTime;
			tl.LastShow = DateTime.Now;
			tl.Current++;
		}
		switch (result)
		{
		case UnityEngine.Advertisements.ShowResult.Finished:
			Debug.Log("The ad was successfully shown.");
			if (OnAdsShow !=null)
				OnAdsShow(true);
			break;
		case UnityEngine.Advertisements.ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			if (OnAdsShow !=null)
				OnAdsShow(false);
			break;
		case UnityEngine.Advertisements.ShowResult.Failed:
			if (OnAdsShow !=null)
				OnAdsShow(false);
			Debug.Log("The ad failed to be shown.");
			break;
		}
	}

}

/// <summary>
/// One serializable schedule step; NextShowCoins reads its Coins as the reward.
/// </summary>
[System.Serializable]
public class AdsTime
{
	public	int	Hours;
	public	int	Minuts;
	public	int	Coins;
}
