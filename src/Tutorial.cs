/*
 * Runs the four-step tutorial scene, choosing texts, button colours and the live button from the
 * static TutoCount. TutoEnemyHand increments TutoCount before reloading this scene. Start prepares
 * the stage and schedules BtnManager after a short delay to enable the matching button and tap
 * icon. The last stage shows the start button, spawns Hanabi objects and stores that the tutorial
 * was finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour {

 	public GameObject TitleText;
 	public GameObject TutoText;

 	public GameObject AtkBtn;
 	public GameObject DogBtn;

	public GameObject AtkTapIcon;
 	public GameObject DogTapIcon;

 	public GameObject GameStartBtn;

 	public GameObject TutoWrap;

 	/// <summary>
 	/// Stage index 0–3; static, so it carries over each reload of the Tutorial scene.
 	/// </summary>
 	public static int TutoCount;

 	public GameObject[] Hanabi;

 	/// <summary>
 	/// Gates player input and the opponent's fall check; set true on every load because a fall
 	/// clears it.
 	/// </summary>
 	public static bool StartFlag = true;


	// Use this for initialization
	void Start () {
	
		StartFlag = true;

		if (TutoCount == 0) {

			TutoWrap.SetActive (true);
			// Button and tap-icon state for this stage is applied only after the delay, by
			// BtnManager.
			Invoke ("BtnManager", 2f);

		}

		if (TutoCount == 1) {

			//タイトルテキスト
			if (Application.systemLanguage == SystemLanguage.Japanese) {
				TitleText.GetComponent<Text> ().text = "基本操作 2/3";
			} else {
				TitleText.GetComponent<Text> ().text = "Tutorial 2/3";
			}

			if (Application.systemLanguage == SystemLanguage.Japanese) {
				TutoText.GetComponent<Text> ().text = "相手の攻撃は回避ボタンで避けろ！";
			} else {
				TutoText.GetComponent<Text> ().text = "Dodge an attack from the opponent with the dodge button!";

			}

			AtkBtn.GetComponent<Image> ().color = Color.gray;
			DogBtn.GetComponent<Image> ().color = Color.white;

			Invoke ("BtnManager", 1f);

		}

		if (TutoCount == 2) {

			//タイトルテキスト
			if (Application.systemLanguage == SystemLanguage.Japanese) {
				TitleText.GetComponent<Text> ().text = "基本操作 3/3";
			} else {
				TitleText.GetComponent<Text> ().text = "Tutorial 3/3";
			}

			//カウンター
			if (Application.systemLanguage == SystemLanguage.Japanese) {
				TutoText.GetComponent<Text> ().text = "特定のタイミングに攻撃するとカウンター！\nより強い攻撃になるぞ！";
			} else {
				TutoText.GetComponent<Text> ().text = "If you attack him at a certain timing, it will be a counter attack";

			}

				Invoke ("BtnManager", 1f);

		}

		if (TutoCount == 3) {

			//タイトルテキスト
			if (Application.systemLanguage == SystemLanguage.Japanese) {
				TitleText.GetComponent<Text> ().text = "チュートリアル終了";
			} else {
				TitleText.GetComponent<Text> ().text = "End of tutorial";
			}

			if (Application.systemLanguage == SystemLanguage.Japanese) {
				TutoText.GetComponent<Text> ().text = "より詳しい説明はホーム画面の\n遊び方ボタンを見てください。";
			} else {
				TutoText.GetComponent<Text> ().text = "Let's start the game now!";

			}

			AtkBtn.SetActive (false);
			DogBtn.SetActive (false);

			AtkTapIcon.SetActive (false);

			GameStartBtn.SetActive (true);

			Invoke ("BtnManager", 0.5f);

			StartCoroutine ("StartHanabi");
			

			// Stores TUTORIAL as 1, and Save writes it out immediately instead of waiting for the
			// application to quit.
			PlayerPrefs.SetInt ("TUTORIAL", 1);
			PlayerPrefs.Save ();

		}


	}

	void BtnManager () {

		if (TutoCount == 0) {

			AtkBtn.GetComponent<Button>().enabled = true;
			DogBtn.GetComponent<Button>().enabled = false;

			AtkTapIcon.SetActive (true);
			DogTapIcon.SetActive (false);
		}

		if (TutoCount == 1) {

			AtkBtn.GetComponent<Button>().enabled = false;
			DogBtn.GetComponent<Button>().enabled = true;

			AtkTapIcon.SetActive (false);
			DogTapIcon.SetActive (true);
		}

		if (TutoCount == 2) {

			AtkBtn.GetComponent<Button>().enabled = true;
			DogBtn.GetComponent<Button>().enabled = false;

			AtkTapIcon.SetActive (true);
			DogTapIcon.SetActive (false);
		}

		if (TutoCount == 3) { 

			GameStartBtn.GetComponent<Button>().enabled = true;

		}
	}

	IEnumerator StartHanabi () {
				
		// i runs from 0 to 20 inclusive: 21 spawns, one every 0.5 s, about 10.5 s in total.
		for (int i = 0; i <= 20 ;i++) {

				// Integer Random.Range excludes its maximum, so indices 0–2 are drawn and Hanabi
				// needs at least three entries; x likewise ranges from −2 to 2.
				GameObject hanabi = Instantiate (Hanabi [Random.Range (0, 3)]);

				hanabi.transform.position = new Vector3 (Random.Range (-2, 3), -6, 0);

				yield return new WaitForSeconds (0.5f);
				
		}
			
	}


	public void GameStart () {
		
		FadeManager.Instance.LoadLevel ("Hub", 0.3f);

	}


}
