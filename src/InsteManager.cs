/*
 * Keeps an AdMob interstitial loaded for the current platform. Awake requests the first ad,
 * choosing the iOS or Android unit ID. When the ad closes, fails to load or sends the user out of
 * the app, the handler destroys it and requests a new one. ShowInste shows the ad only if loading
 * has completed.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class InsteManager : MonoBehaviour
{
    //広告ID
    public string Android_Interstitial;
    public string ios_Interstitial;

    /// <summary>
    /// Replaced on every request, and each new instance gets its own handlers.
    /// </summary>
    private InterstitialAd interstitial;

    void Awake()
    {
        this.RequestInterstitial();
    }

    public void RequestInterstitial()
    {
        //広告ID
        string adUnitId = Application.platform == RuntimePlatform.IPhonePlayer ? ios_Interstitial : Android_Interstitial;

        //広告InterstitialAdのインスタンスを作る
        this.interstitial = new InterstitialAd(adUnitId);

        // Registers a test device, so ads on that device are served as test ads.
        AdRequest request = new AdRequest.Builder().AddTestDevice("YOUR_TEST_DEVICE_ID").Build();

        //広告が読み込めなかったときのイベントハンドラ
        this.interstitial.OnAdFailedToLoad += this.HandleInterstitialFailedToLoad;

        //広告が閉じたときのイベントハンドラ
        this.interstitial.OnAdClosed += this.HandleInterstitialClosed;

        //広告がクリックされたときのイベントハンドラ
        this.interstitial.OnAdLeavingApplication += this.HandleInterstitialLeftApplication;

        //広告の読込み開始
        this.interstitial.LoadAd(request);
    }

    //広告が閉じたときに呼ばれる
    void HandleInterstitialClosed(object sender, System.EventArgs args)
    {
        //広告を破棄する
        if (this.interstitial != null)
        {
            // The old ad is destroyed before RequestInterstitial overwrites the field with a new
            // instance.
            this.interstitial.Destroy();
        }

        //広告の読み込みを行う
        this.RequestInterstitial();
    }

    //広告の読み込みに失敗したときに呼ばれる
    void HandleInterstitialFailedToLoad(object sender, System.EventArgs args)
    {
        //広告を破棄する
        if (this.interstitial != null)
        {
            this.interstitial.Destroy();
        }

        //広告の読み込みを行う
        this.RequestInterstitial();
    }

    //ユーザーが広告をクリックした時
    void HandleInterstitialLeftApplication(object sender, System.EventArgs args)
    {
        //広告を破棄する
        if (this.interstitial != null)
        {
            this.interstitial.Destroy();
        }

        //広告の読み込みを行う
        this.RequestInterstitial();
    }

    //広告を表示させるメソッド
    public void ShowInste()
    {
        //広告の読み込みが完了していたら
        if (this.interstitial.IsLoaded())
        {
            //広告を表示する
            this.interstitial.Show();
        }
    }

    //広告を破棄する
    public void InsteDestroy()
    {
        // Destroys the ad without requesting a new one.
        this.interstitial.Destroy();
    }
}
