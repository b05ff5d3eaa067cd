// Stand-in for the ConsoliAds ad SDK: no ad network here, so each call prints what was asked. The
// settings are what the SDK's prefab holds; the host's menu scene sets them.
using UnityEngine;

public class ConsoliAds
{
    public static ConsoliAds Instance = new ConsoliAds();

    public bool hideAds;
    public string supportEmail, rateUsURL, moreFunURL;

    public string MoreFunURL() { return moreFunURL; }
    public string RateUsURL() { return rateUsURL; }

    public void ShowBanner() { Debug.Log("Ads: show banner"); }
    public void HideBanner() { Debug.Log("Ads: hide banner"); }
    public void ShowAd(int sceneIndex) { Debug.Log("Ads: show ad " + sceneIndex); }
    public void LogScreen(string screenName) { Debug.Log("Ads: screen " + screenName); }

    public void LogEvent(string category, string action, string label, int value)
    {
        Debug.Log("Ads: event " + category + "/" + action + "/" + label + "/" + value);
    }
}
