/*
 * Runs a cooldown for a rewarded-video button and pays coins when a video is watched to the end.
 * Update counts the static keikaTime down and shows it as minutes and seconds. Once it drops below
 * zero and the ad is ready, Update enables and animates the button. ShowRewardedAd resets the
 * timer, and a finished ad starts CoinAnim, which saves the reward and animates the counters.
 * Start and OnApplicationPause use the static outTime to subtract the time spent outside this
 * scene or the app.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class GetCoinManager : MonoBehaviour
{

	/// <summary>
	/// Static, so the remaining cooldown carries over when this scene is loaded again.
	/// </summary>
	public static float keikaTime = 180f; //残り時間
	private float AdTime = 180f; //再生後の待機時間
	private int MovieReward = 200; //報酬
	public GameObject GetCoinBtn;
	public GameObject GetCoinText;
	/// <summary>
	/// The realtimeSinceStartup value at the last counted frame or pause, so Start subtracts only the
	/// time spent away from this scene. On the first Start it is still 0, so the whole time since
	/// launch is subtracted.
	/// </summary>
	public static float outTime;

	public GameObject CoinText;
	public GameObject PlusCoinText;
	public AudioClip coinSound;

	void Start()
	{
		Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false); //動画のID

		//バックから戻ったときの時間経過処理
		float intervalTime = Time.realtimeSinceStartup - outTime;
		keikaTime -= intervalTime;
	}

	void Update()
	{
		keikaTime -= Time.deltaTime;
		// Stamped every frame so the next Start subtracts only the time elapsed since this scene's
		// last frame.
		outTime = Time.realtimeSinceStartup;

		if (keikaTime < 0)
		{
			GetCoinText.GetComponent<Text>().text = string.Empty;

			if (Advertisement.IsReady("rewardedVideo"))
			{
				GetCoinBtn.GetComponent<Button>().enabled = true;
				GetCoinBtn.GetComponent<Animator>().SetBool("coinBtnAnim", true);
				GetCoinBtn.GetComponent<Image>().color = Color.white;
			}
		}
		else
		{
			GetCoinBtn.GetComponent<Button>().enabled = false;
			GetCoinBtn.GetComponent<Animator>().SetBool("coinBtnAnim", false);
			GetCoinBtn.GetComponent<Image>().color = new Color32(153, 153, 153, 255);

			int intTime;
			// F0 rounds to whole seconds, for example 65.4 becomes 65, shown as 1:05.
			if (int.TryParse(keikaTime.ToString("F0"), out intTime))
			{
				// Seconds below ten get a leading zero from the else branch, so 65 reads 1:05
				// rather than 1:5.
				if (intTime % 60 >= 10)
				{
					GetCoinText.GetComponent<Text>().text = intTime / 60 + ":" + intTime % 60;
				}
				else
				{
					GetCoinText.GetComponent<Text>().text = intTime / 60 + ":0" + intTime % 60;
				}
			}
		}

	}

	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			outTime = Time.realtimeSinceStartup;
		}
		else
		{
			float intervalTime = Time.realtimeSinceStartup - outTime;
			keikaTime -= intervalTime;
		}
	}

	public void ShowRewardedAd()
	{
		if (Advertisement.IsReady("rewardedVideo"))
		{
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show("rewardedVideo", options);
			// The cooldown restarts as soon as the ad is shown, whether it is later finished,
			// skipped or failed.
			keikaTime = AdTime;
		}
	}

	private void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
			case ShowResult.Finished:
				Debug.Log("The ad was successfully shown.");
				//ここに報酬付与処理
				StartCoroutine("CoinAnim");
				break;
			case ShowResult.Skipped:
				Debug.Log("The ad was skipped before reaching the end.");
				break;
			case ShowResult.Failed:
				Debug.LogError("The ad failed to be shown.");
				break;
		}
	}

	IEnumerator CoinAnim()
	{
		// With no saved COIN key, the balance starts at 2000, as in Title and PlayerSelect.
		int coin = PlayerPrefs.GetInt("COIN", 2000);

		// The full reward is saved before the animation runs, so leaving mid-animation still keeps
		// it.
		PlayerPrefs.SetInt("COIN", coin + MovieReward);
		PlayerPrefs.Save();

		PlusCoinText.SetActive(true);
		int plusCoin = MovieReward;

		// Twenty steps of 10 add up to exactly MovieReward (200); changing the reward without
		// changing these numbers makes the shown count disagree with the saved one.
		for (int i = 0; i < 20; i++)
		{
			yield return new WaitForSeconds(0.07f);
			GetComponent<AudioSource>().PlayOneShot(coinSound, 0.5f);

			coin += 10;
			CoinText.GetComponent<Text>().text = string.Empty + coin;
			plusCoin -= 10;
			PlusCoinText.GetComponent<Text>().text = "+" + plusCoin;
		}

		PlusCoinText.SetActive(false);
	}

}
