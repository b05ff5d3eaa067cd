/*
 * Runs the main menu. Start restores normal frame rate, time scale and audio, then shows the
 * banner and an ad only while RemoveAds is 0. The buttons load scene 2, quit, open the store,
 * rating and support links, and buy or restore the first store item.
 */
using UnityEngine;
using System;
public class MainMenu : MonoBehaviour 
{

  [Header("UI Panels")]

    public GameObject ExitDialog;

    void Start()
    {
        Application.targetFrameRate = 60;
        // Resets time and audio so the menu runs at normal speed even if an earlier scene had
        // stopped either one.
        Time.timeScale = 1.0f;
        AudioListener.pause = false;

        ConsoliAds.Instance.HideBanner();
        ConsoliAds.Instance.hideAds = false;
        if (Preferences.Instance.RemoveAds == 0)
        {
            ConsoliAds.Instance.hideAds = true;

            ConsoliAds.Instance.ShowBanner();
            ConsoliAds.Instance.ShowAd(0);

            ConsoliAds.Instance.LogScreen("MainMenu");
        }
        Preferences.Instance.RateUs++;

    }

    void Update()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // On Android the back button arrives as Escape. GetKey stays true while it is held, so
            // the dialog is activated again every frame.
            if (Input.GetKey(KeyCode.Escape))
            {
                ExitDialog.SetActive(true);
            }
        }
    }

    public void PlayBtn()
    {
        Application.LoadLevel(2);

    }

    public void Exit()
    {
        Application.Quit();
    }

    public void MoreFunBtn()
    {
        Application.OpenURL(ConsoliAds.Instance.MoreFunURL());
    }

    public void SendMail()
    {
        Preferences.Instance.isRate = 1;
        //send the mail to email
           string email = ConsoliAds.Instance.supportEmail;
        string subject = MyEscapeURL("Feeback");
        string body = MyEscapeURL("");
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }

    string MyEscapeURL(string url)
    {
        // EscapeURL turns spaces into '+', and mailto links keep '+' as written, so each one is
        // replaced with %20.
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

    public void RateUsBtn()
    {
        Preferences.Instance.isRate = 1;
        Application.OpenURL(ConsoliAds.Instance.RateUsURL());
    }

    public void RateLater()
    {
        Preferences.Instance.isRate = 0;
    }

    public void RemoveAdsUp()
    {
        Soomla.Store.StoreInventory.BuyItem(Soomla.SoomlaCore.goods[0].ItemId);
        ConsoliAds.Instance.LogEvent("ButtonClick", "MainMenu", "RemoveAdsBtn", 0);
    }


    public void RestorePurchases()
    {
        Soomla.Store.SoomlaStore.RestoreTransactions();  
    }

}
