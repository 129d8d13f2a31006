/*
 * Runs the title screen. It shows the saved coin balance, hides the how-to button unless the
 * system language is Japanese, and raises a one-time review prompt once TOTALSTAGE reaches 10.
 * Story play goes straight to fighter select unless a saved run exists, in which case a modal
 * offers to resume it or discard it. VS play stays locked until TUTORIAL is 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class Title : MonoBehaviour {

	public GameObject modalPanel;
	public GameObject reviewModal;
	public GameObject howToModal;
	public GameObject howToBtn;
	private int lastStageCount=1;
	private float lastStageScore;
	private int lastSelectPlayer;
	public GameObject CoinText;
	public GameObject UnlockVSText;
	public AudioClip btn;
	public AudioClip ngBtn;
	/// <summary>
	/// Set when the review page opens; the next resume from pause starts CoinAnim once and then
	/// clears it.
	/// </summary>
	private bool ReviewRewardFlag;
	// Use this for initialization
	void Start () {
		int coin=PlayerPrefs.GetInt("COIN",2000);
		CoinText.GetComponent<Text> ().text = coin.ToString ();


		if (Application.systemLanguage != SystemLanguage.Japanese) {
			howToBtn.SetActive (false);
		}

		int reviewFlag = PlayerPrefs.GetInt ("REVIEWFLAG", 0);
		if (reviewFlag == 0 && PlayerPrefs.GetInt("TOTALSTAGE",0)>=10) {
			reviewModal.SetActive (true);
			// Written at once, so the prompt appears at most one time whatever the player does
			// with it.
			PlayerPrefs.SetInt ("REVIEWFLAG", 1);
			PlayerPrefs.Save();
		}

		// These three music objects are found by name, so they must be present when this scene
		// starts.
		GameObject.Find ("HomeBGM").GetComponent<AudioSource> ().enabled = true;
		GameObject.Find ("BattleBGM1").GetComponent<AudioSource> ().enabled = false;
		GameObject.Find ("BattleBGM2").GetComponent<AudioSource> ().enabled = false;
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void PushStoryModeBtn(){
		GetCoinManager.outTime = Time.realtimeSinceStartup;
		PlayerSelect.fromScene = 0;
		lastStageCount = PlayerPrefs.GetInt ("STAGECOUNT", 1);
		lastStageScore = PlayerPrefs.GetFloat ("STAGESCORE", 0);
		lastSelectPlayer = PlayerPrefs.GetInt ("SELECTPLAYER", 0);
		// A missing "STAGECOUNT" reads as 1, which means there is no run to resume; any other
		// count opens the resume modal.
		if (lastStageCount == 1) {
			FadeManager.Instance.LoadLevel ("PlayerSelect", 0.1f);
		} else {
			modalPanel.SetActive (true);
		}
	}

	public void PushModalYesBtn(){
		Main.stageCount=lastStageCount;
		Main.score=lastStageScore;
		PlayerSelect.selectedPlayer=lastSelectPlayer;
		// Deleted after being loaded, so a saved run can be resumed only once.
		PlayerPrefs.DeleteKey ("STAGECOUNT");
		PlayerPrefs.DeleteKey ("STAGESCORE");
		PlayerPrefs.DeleteKey ("SELECTPLAYER");
		GameObject bm = GameObject.Find ("BannerManager");
		if (bm != null) {//ミニゲームから来た場合
			bm.GetComponent<BannerManager>().BannerBtn(1);
		}
		FadeManager.Instance.LoadLevel ("Hub", 0.2f);
	}

	public void PushModalNoBtn(){
		PlayerPrefs.DeleteKey ("STAGECOUNT");
		PlayerPrefs.DeleteKey ("STAGESCORE");
		PlayerPrefs.DeleteKey ("SELECTPLAYER");
		Main.stageCount=1;
		Main.score=0;
		FadeManager.Instance.LoadLevel("PlayerSelect",0.1f);
	}

	/// <summary>
	/// Key 0 closes the resume modal, key 1 closes the review prompt, and any other key closes the
	/// how-to panel.
	/// </summary>
	public void PushModalCloseBtn(int key){
		if (key == 0) {
			modalPanel.SetActive (false);
		} else if(key==1) {
			reviewModal.SetActive (false);
		}else{
			howToModal.SetActive (false);
		}
	}

	public void DebugBtn(int key){
		if (key == 0) {//delete
			// Key 0 wipes every saved value. Key 1 writes a large balance and sets the TUTORIAL
			// flag that PushVSBtn checks.
			PlayerPrefs.DeleteAll ();
		}
		if (key == 1) {//add
			PlayerPrefs.SetInt ("COIN", 100000);
			PlayerPrefs.SetInt ("EXCOUNT", 100);
			PlayerPrefs.SetInt ("CLEAREDDIF", 4);

			PlayerPrefs.SetInt ("TUTORIAL", 1);
		}
	}

	public void PushVSBtn(){
		if (PlayerPrefs.GetInt ("TUTORIAL", 0) == 0) {
			GetComponent<AudioSource> ().PlayOneShot (ngBtn);
			UnlockVSText.SetActive (true);
		} else {
			GetComponent<AudioSource> ().PlayOneShot (btn);
			GetCoinManager.outTime = Time.realtimeSinceStartup;
			PlayerSelect.fromScene = 1;
			FadeManager.Instance.LoadLevel ("PlayerSelect", 0.2f);
		}
	}

	public void PushReviewBtn(){
		Application.OpenURL("https://play.google.com/store/apps/details?id=jp.example.PushingHands");
		reviewModal.SetActive (false);
		ReviewRewardFlag = true;
	}

	public void PushHowToBtn(){
		howToModal.SetActive (true);
	}

	void OnApplicationPause(bool pauseStatus) {
		if (!pauseStatus) {//再開
			if (ReviewRewardFlag) {
				GetComponent<GetCoinManager> ().StartCoroutine ("CoinAnim");
				ReviewRewardFlag = false;
			}
		}
	}

}
