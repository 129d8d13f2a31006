/*
 * Shows in-game ads whose content comes from a remote JSON service. On Start it runs
 * ShowMyAppIcon, which fetches the icon settings and loads up to two icon images. It also starts
 * OpenMyAppAd, the full-screen ad, but only if the tutorial preference is 1 and the static
 * OpenedAdFlag is still false. OpenMyAppAd fetches a second JSON and shows ModalPanel with its
 * image. The ad and icon buttons open the iOS or Android link the coroutines stored. A network
 * error in either request makes that coroutine stop and show nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using MiniJSON;

public class MyAppAd : MonoBehaviour
{
    public GameObject ModalPanel;
    public GameObject RawImg;
    private string iosUrl;
    private string androidUrl;

    /// <summary>
    /// Static, so it keeps its value across scene reloads in the same run. Once the modal has been
    /// opened or closed, later ShowMyAppIcon runs no longer start OpenMyAppAd.
    /// </summary>
    private static bool OpenedAdFlag = false;
    /// <summary>
    /// Set in ShowMyAppIcon when the server's shinseiVer equals Application.version. In that case
    /// the icons are kept hidden.
    /// </summary>
    private bool ShinseiFlag;

    /// <summary>
    /// Slot i is filled from the JSON keys ending in i, such as "iconImgUrl0" and "iconImgUrl1".
    /// </summary>
    public GameObject[] IconRawImg = new GameObject[2];
    private string[] iconIosUrl = new string[2];
    private string[] iconAndroidUrl = new string[2];
    private string[] iconImgUrl = new string[2];

    void Start()
    {
        // Started by name, so the string must match the coroutine's method name exactly.
        StartCoroutine("ShowMyAppIcon");
    }

    IEnumerator OpenMyAppAd()
    {
        WWW wwwText;
        // A Japanese device language adds the lang=ja query; every other language gets the request
        // without it.
        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            wwwText = new WWW("http://ads.example/myAppAd/pushHandsAd?lang=ja");
        }
        else
        {
            wwwText = new WWW("http://ads.example/myAppAd/pushHandsAd");
        }

        yield return wwwText;
        if (wwwText.error != null)
        {
            yield break;
        }

        var jsnObj = Json.Deserialize(wwwText.text) as Dictionary<string, object>;
        bool adKey = Convert.ToBoolean(jsnObj["adKey"]);
        iosUrl = Convert.ToString(jsnObj["iosUrl"]);
        androidUrl = Convert.ToString(jsnObj["androidUrl"]);

        string imgUrl = Convert.ToString(jsnObj["imgUrl"]);

        // The store URLs above are saved whether or not adKey is set. The panel only appears when
        // adKey is true and the image download also succeeds.
        if (adKey)
        {
            var wwwImg = new WWW(imgUrl);

            yield return wwwImg;

            if (wwwImg.error == null)
            {
                ModalPanel.SetActive(true);
                var rawImage = RawImg.GetComponent<RawImage>();
                rawImage.texture = wwwImg.textureNonReadable;
            }
        }



    }

    public void PushMyAppAd()
    {
        // The iPhone player gets iosUrl; every other platform gets androidUrl.
        Application.OpenURL(Application.platform == RuntimePlatform.IPhonePlayer ? iosUrl : androidUrl);
        ModalPanel.SetActive(false);
        OpenedAdFlag = true;
    }
    public void PushCloseBtn()
    {
        ModalPanel.SetActive(false);
        OpenedAdFlag = true;
    }

    IEnumerator ShowMyAppIcon()
    {
        WWW wwwText = new WWW("http://ads.example/myAppAd/pushHandsIconAd");

        yield return wwwText;
        if (wwwText.error != null)
        {
            yield break;
        }

        var jsnObj = Json.Deserialize(wwwText.text) as Dictionary<string, object>;
        bool iconKey = Convert.ToBoolean(jsnObj["iconKey"]);

        string shinseiVer = Convert.ToString(jsnObj["shinseiVer"]);

        // Exact string match, e.g. a server value "1.2" with app version "1.2" forces the icons
        // off.
        if (shinseiVer == Application.version)
        {
            iconKey = false;
            ShinseiFlag = true;
        }

        int tutoFlag = PlayerPrefs.GetInt("TUTORIAL", 0);
        if (!OpenedAdFlag&&tutoFlag == 1)
        {
            // Runs as a separate coroutine, so the modal loads alongside the icon downloads below.
            StartCoroutine("OpenMyAppAd");
        }

        // Each icon's image is awaited before the next one starts. The URLs are stored even when
        // iconKey is false.
        for (int i = 0; i < 2; i++)
        {
            iconIosUrl[i] = Convert.ToString(jsnObj["iconIosUrl" + i]);
            iconAndroidUrl[i] = Convert.ToString(jsnObj["iconAndroidUrl" + i]);

            iconImgUrl[i] = Convert.ToString(jsnObj["iconImgUrl" + i]);

            if (iconKey)
            {
                var wwwImg = new WWW(iconImgUrl[i]);

                yield return wwwImg;

                if (wwwImg.error == null)
                {
                    IconRawImg[i].SetActive(true);
                    var rawImage = IconRawImg[i].GetComponent<RawImage>();
                    rawImage.texture = wwwImg.textureNonReadable;
                }
            }
        }
    }
    /// <summary>
    /// key selects icon slot 0 or 1.
    /// </summary>
    public void PushMyAppIconAd(int key)
    {
        Application.OpenURL(Application.platform == RuntimePlatform.IPhonePlayer ? iconIosUrl[key] : iconAndroidUrl[key]);
    }
}
