/*
 * Each time the dialog is enabled, it shows a random entry from adsArray. A click opens the link
 * from that same entry.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Ads
{
    public Sprite _image;
    public string _url;
}
public class ExitDialog : MonoBehaviour {


    public Image _adsImage;

    public Ads[] adsArray;
    private int random;
    
    void OnEnable()
    {
         // The index is kept in a field so the click handler opens the link that belongs to the
         // image on show.
         random = Random.Range(0, adsArray.Length);

        _adsImage.sprite = adsArray[random]._image;

    }

    public void OnAdsButtonClick()
    {
        string url = adsArray[random]._url;
        Application.OpenURL(url);
    }
}
