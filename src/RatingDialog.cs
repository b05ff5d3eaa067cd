/*
 * Counts starts in PlayerPrefs and shows the rating dialog at the start that matches the stored
 * answer. Button clicks on the dialog store a new answer.
 */
using UnityEngine;

public class RatingDialog : MonoBehaviour {

    public const string PREF_RATING_RESPONSE = "RATING_RESPONSE";
    public const string PREF_NO_OF_TIMES_PLAYED = "NO_OF_TIMES_PLAYED";



    public const int RATING_RESPONSE_RATEUS = 1;
    public const int RATING_RESPONSE_LATER = 2;
    public const int RATING_RESPONSE_NO = 3;

    public GameObject RateUsDilog;

    void Start()
    {
        HideDialog();

        int no_oftimes_played = PlayerPrefs.GetInt(PREF_NO_OF_TIMES_PLAYED, 0) + 1;
        PlayerPrefs.SetInt(PREF_NO_OF_TIMES_PLAYED, no_oftimes_played);

        // The default answer is "later". With it, the third start brings the count to 3, which
        // shows the dialog and resets the count to 0. A "rate us" answer waits for 10 starts, and
        // a "no" answer waits for 6.
        if (PlayerPrefs.GetInt(PREF_RATING_RESPONSE, RATING_RESPONSE_LATER) == RATING_RESPONSE_RATEUS && no_oftimes_played == 10)
        {
            ShowDialog();
            PlayerPrefs.SetInt(PREF_NO_OF_TIMES_PLAYED, 0);
        }
        else if (PlayerPrefs.GetInt(PREF_RATING_RESPONSE, RATING_RESPONSE_LATER) == RATING_RESPONSE_LATER && no_oftimes_played == 3)
        {
            ShowDialog();
            PlayerPrefs.SetInt(PREF_NO_OF_TIMES_PLAYED, 0);
        }
        else if (PlayerPrefs.GetInt(PREF_RATING_RESPONSE, RATING_RESPONSE_LATER) == RATING_RESPONSE_NO && no_oftimes_played == 6)
        {
            ShowDialog();
            PlayerPrefs.SetInt(PREF_NO_OF_TIMES_PLAYED, 0);
        }
        
    }

    void ShowDialog()
    {

        RateUsDilog.SetActive(true);

    }

    void HideDialog()
    {
        RateUsDilog.SetActive(false);
    }

    public void eventHandler(string btnTag)
    {
        // A tag other than "no", "yes" or "later" changes nothing and leaves the dialog open.
        switch (btnTag)
        {
            case "no":
                PlayerPrefs.SetInt(PREF_RATING_RESPONSE, RATING_RESPONSE_NO);
                HideDialog();
                break;
            case "yes":
                PlayerPrefs.SetInt(PREF_RATING_RESPONSE, RATING_RESPONSE_RATEUS);
                Application.OpenURL(ConsoliAds.Instance.RateUsURL());
                HideDialog();
                break;
            case "later":
                PlayerPrefs.SetInt(PREF_RATING_RESPONSE, RATING_RESPONSE_LATER);
                HideDialog();
                break;
        }
    }

}
