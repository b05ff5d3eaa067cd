using UnityEngine;

/// <summary>
/// The saved settings, each kept in PlayerPrefs under its own key.
/// </summary>
public class Preferences {

	public static Preferences Instance = new Preferences ();

	// 0 while ads are shown.
	public int RemoveAds {
		get { return PlayerPrefs.GetInt ("RemoveAds", 0); }
		set { PlayerPrefs.SetInt ("RemoveAds", value); }
	}

	public int RateUs {
		get { return PlayerPrefs.GetInt ("RateUs", 0); }
		set { PlayerPrefs.SetInt ("RateUs", value); }
	}

	public int isRate {
		get { return PlayerPrefs.GetInt ("isRate", 0); }
		set { PlayerPrefs.SetInt ("isRate", value); }
	}

	// The highest unlocked level.
	public int Level {
		get { return PlayerPrefs.GetInt ("Level", 1); }
		set { PlayerPrefs.SetInt ("Level", value); }
	}
}
