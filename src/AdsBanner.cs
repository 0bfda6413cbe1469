/*
 * Shows a bottom Heyzap banner on start, unless this is the first run or a StageInfo clone exists,
 * and hides the banner when destroyed.
 */
using UnityEngine;

public class AdsBanner : MonoBehaviour
{
	internal	static AdsBanner Instance;

	void Start()
	{
		Instance = this;
		if (GameEnvironment.isFirstStart)
			return;

		Heyzap.HZBannerShowOptions o = new Heyzap.HZBannerShowOptions();
		o.Position = Heyzap.HZBannerShowOptions.POSITION_BOTTOM;

		Debug.LogError("Show banner");

		GameObject go = null;
		go = GameObject.Find("StageInfo(Clone)");

		// A live StageInfo clone keeps the banner hidden, so Hide is called instead of showing.
		if (go != null){
			Heyzap.HZBannerAd.Hide();
			Debug.LogError("banner hide-double check");
		}
		else{
			Heyzap.HZBannerAd.ShowWithOptions(o);
		}
	}

	void OnDestroy()
	{
		// Clears the static reference only if it still points here, so a newer instance keeps its
		// registration.
		if (Instance == this)
			Instance = null;

		Heyzap.HZBannerAd.Hide();
		Debug.LogError("Hide banner");
	}


}
