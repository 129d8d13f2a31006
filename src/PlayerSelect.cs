/*
 * Runs the fighter select screen for story and VS play. Start reads unlock flags and the coin
 * balance from PlayerPrefs and turns on the buttons of unlocked fighters. A first tap on an icon
 * highlights it and shows its info. A second tap on the same icon confirms it through SelectP, or,
 * for a locked icon, opens a purchase modal that ModalOKBtn settles. The static fromScene picks
 * the mode, and the static p1SelectedFlag outlives reloads of this scene, so the one scene serves
 * player 1 and then player 2.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class PlayerSelect : MonoBehaviour {

	public GameObject[] playerIcon;

	public GameObject redWrap;
	public GameObject blueWrap;
	public GameObject whiteWrap;
	public GameObject PleaseSelectText;
	public GameObject PlayerNameText;
	public GameObject PlayerData;
	public GameObject PlayerImgOb;
	public GameObject DataDetailOb;
	public Sprite[] dataDetail;
	public GameObject[] playerLockIcon;
	public GameObject ModalPanel;
	public GameObject ModalTitle;
	public GameObject ModalText;
	/// <summary>
	/// Loaded in Start and kept equal to the saved "COIN" value after each purchase.
	/// </summary>
	private int coin;
	public GameObject CoinText;
	public GameObject NGText;
	/// <summary>
	/// Index of the highlighted icon, -1 until the first tap; a tap on the index already held here
	/// counts as a confirmation.
	/// </summary>
	private int proSelectedPlayer = -1;

	private int unlockNum = 2500;
	private int unlockNumBoss = 35000;
	/// <summary>
	/// 0 for story play and 1 for VS; Title sets it before loading this scene.
	/// </summary>
	public static int fromScene;
	public GameObject TitleText;
	/// <summary>
	/// Static so it survives the reload of this scene between the two VS picks; false means player
	/// 1 is choosing. SelectP clears it after player 2 confirms, and BackBtn clears it too.
	/// </summary>
	private static bool p1SelectedFlag;
	public static int selectedP1Num;
	public static int selectedP2Num;
	private GameObject bm;

	void Start () {
		selectedPlayer = 0;
		if (fromScene == 1) {//VSモードの場合
			if (!p1SelectedFlag) {//P1
				TitleText.GetComponent<Text> ().text = "Player 1 Select";
			} else {//P2
				TitleText.GetComponent<Text> ().text = "Player 2 Select";
				TitleText.GetComponent<Text> ().color = new Color (50 / 255f, 125 / 255f, 1f, 1f);
				PleaseSelectText.GetComponent<Text> ().color = new Color (50 / 255f, 125 / 255f, 1f, 1f);
			}
			// In VS fighter 7 and its lock are hidden and the icons below are moved left, so
			// fighter 7 is neither offered for purchase nor picked in this mode.
			playerLockIcon [6].SetActive (false);//alex
			playerIcon [7].SetActive (false);//alex
			//左にずらす
			playerIcon [4].transform.position = new Vector3 (playerIcon [0].transform.position.x, playerIcon [4].transform.position.y,0);
			playerIcon [5].transform.position = new Vector3 (playerIcon [1].transform.position.x, playerIcon [5].transform.position.y,0);
			playerIcon [6].transform.position = new Vector3 (playerIcon [2].transform.position.x, playerIcon [6].transform.position.y,0);
			playerLockIcon [3].transform.position = new Vector3 (playerIcon [4].transform.position.x, playerLockIcon [3].transform.position.y,0);
			playerLockIcon [4].transform.position = new Vector3 (playerIcon [5].transform.position.x, playerLockIcon [4].transform.position.y,0);
			playerLockIcon [5].transform.position = new Vector3 (playerIcon [6].transform.position.x, playerLockIcon [5].transform.position.y,0);
		}
		// Key "UNLOCKn" belongs to playerIcon[n] and playerLockIcon[n-1], and icon 0 has no lock.
		// Only a value of 1 hides the lock and turns the button on.
		int p1Lock = PlayerPrefs.GetInt ("UNLOCK1", 0);
		int p2Lock = PlayerPrefs.GetInt ("UNLOCK2", 0);
		int p3Lock = PlayerPrefs.GetInt ("UNLOCK3", 0);
		int p4Lock = PlayerPrefs.GetInt ("UNLOCK4", 0);
		int p5Lock = PlayerPrefs.GetInt ("UNLOCK5", 0);
		int p6Lock = PlayerPrefs.GetInt ("UNLOCK6", 0);
		int p7Lock = PlayerPrefs.GetInt ("UNLOCK7", 0);

		if(p1Lock==1){
			playerLockIcon [0].SetActive (false);
			playerIcon [1].GetComponent<Button> ().enabled = true;
		}
		if(p2Lock==1){
			playerLockIcon [1].SetActive (false);
			playerIcon [2].GetComponent<Button> ().enabled = true;
		}
		if(p3Lock==1){
			playerLockIcon [2].SetActive (false);
			playerIcon [3].GetComponent<Button> ().enabled = true;
		}
		if(p4Lock==1){
			playerLockIcon [3].SetActive (false);
			playerIcon [4].GetComponent<Button> ().enabled = true;
		}
		if(p5Lock==1){
			playerLockIcon [4].SetActive (false);
			playerIcon [5].GetComponent<Button> ().enabled = true;
		}
		if(p6Lock==1){
			playerLockIcon [5].SetActive (false);
			playerIcon [6].GetComponent<Button> ().enabled = true;
		}
		if(p7Lock==1){
			playerLockIcon [6].SetActive (false);
			playerIcon [7].GetComponent<Button> ().enabled = true;
		}
		// 2000 is the balance when no "COIN" key is saved, the same default Title uses.
		coin=PlayerPrefs.GetInt("COIN",2000);
		CoinText.GetComponent<Text> ().text = coin.ToString ();
		// The banner object may be absent, so each use is null-checked. This screen sends 0 on
		// entry and 1 when leaving for play.
		bm = GameObject.Find ("BannerManager");
		if (bm != null) {
			bm.GetComponent<BannerManager> ().BannerBtn (0);
		}
	
	}


	/// <summary>
	/// Handles taps on unlocked icons. The red frame marks player 1's choice and the blue frame
	/// marks player 2's.
	/// </summary>
	public void PlayerBtn(int playerNum){
		if (!p1SelectedFlag) {//p1の場合
			redWrap.transform.position = new Vector3 (playerIcon [playerNum].transform.position.x, playerIcon [playerNum].transform.position.y,0);
		} else {
			blueWrap.transform.position = new Vector3 (playerIcon [playerNum].transform.position.x, playerIcon [playerNum].transform.position.y,0);

		}
		if(proSelectedPlayer!=-1){
			playerIcon [proSelectedPlayer].GetComponent<Animator> ().SetBool ("SelectingAnim", false);
		}
		playerIcon [playerNum].GetComponent<Animator> ().SetBool ("SelectingAnim", true);
		//近すぎると聞かなくなるので
		if(proSelectedPlayer==playerNum){
			StartCoroutine ("SelectP");
		}
		proSelectedPlayer = playerNum;
		PlayerInfo ();


	}

	/// <summary>
	/// Stops the highlight, puts the white frame on the pick and waits half a second. Story play
	/// stores the pick in selectedPlayer. In VS, the first pick sets p1SelectedFlag and reloads
	/// this scene with no fade, so Start shows the player 2 title; the second pick clears the flag
	/// and goes to Hub.
	/// </summary>
	IEnumerator SelectP(){
		playerIcon [proSelectedPlayer].GetComponent<Animator> ().SetBool ("SelectingAnim", false);
		whiteWrap.SetActive (true);
		whiteWrap.transform.position = new Vector3 (playerIcon [proSelectedPlayer].transform.position.x, playerIcon [proSelectedPlayer].transform.position.y,0);
		yield return new WaitForSeconds (0.5f);
		if (fromScene == 0) {//通常
			selectedPlayer = proSelectedPlayer;
			if (bm != null) {
				bm.GetComponent<BannerManager> ().BannerBtn (1);
			}
			FadeManager.Instance.LoadLevel ("DifficultySelect", 0.2f);
		}else{//VS
			if (!p1SelectedFlag) {
				selectedP1Num = proSelectedPlayer;
				p1SelectedFlag = true;
				FadeManager.Instance.LoadLevel ("PlayerSelect", 0f);
			} else {
				selectedP2Num = proSelectedPlayer;
				p1SelectedFlag = false;
				if (bm != null) {
					bm.GetComponent<BannerManager> ().BannerBtn (1);
				}
				FadeManager.Instance.LoadLevel ("Hub", 0.2f);
			}
		}
	}

	/// <summary>
	/// Handles taps on locked icons. The second tap opens the modal with balance over price; for
	/// example, 1800 coins on icon 3 reads "1800/2500". Icon 0 has no case, so it opens nothing.
	/// </summary>
	public void LockPlayerBtn(int playerNum){
		if (proSelectedPlayer == playerNum) {//そのボタンを２回目タッチの場合

			switch (playerNum){
			case 1://robert
				ModalPanel.SetActive (true);
				ModalTitle.GetComponent<Text> ().text = "Robert";
				ModalText.GetComponent<Text> ().text = coin+"/"+unlockNum;
				break;
			case 2://isaac
				ModalPanel.SetActive (true);
				ModalTitle.GetComponent<Text> ().text = "Isaac";
				ModalText.GetComponent<Text> ().text = coin+"/"+unlockNum;
				break;
			case 3://paul
				ModalPanel.SetActive (true);
				ModalTitle.GetComponent<Text> ().text = "Paul";
				ModalText.GetComponent<Text> ().text = coin+"/"+unlockNum;
				break;
			case 4://terry
				ModalPanel.SetActive (true);
				ModalTitle.GetComponent<Text> ().text = "Terry";
				ModalText.GetComponent<Text> ().text = coin+"/"+unlockNum;
				break;
			case 5://steve
				ModalPanel.SetActive (true);
				ModalTitle.GetComponent<Text> ().text = "Steve";
				ModalText.GetComponent<Text> ().text = coin+"/"+unlockNum;
				break;
			case 6://jack
				ModalPanel.SetActive (true);
				ModalTitle.GetComponent<Text> ().text = "Jack";
				ModalText.GetComponent<Text> ().text = coin+"/"+unlockNum;
				break;
			case 7://alex
				ModalPanel.SetActive (true);
				ModalTitle.GetComponent<Text> ().text = "Alex";
				ModalText.GetComponent<Text> ().text = coin+"/"+unlockNumBoss;
				break;
			}
		}
		if (!p1SelectedFlag) {//p1の場合
			redWrap.transform.position = new Vector3 (playerIcon [playerNum].transform.position.x, playerIcon [playerNum].transform.position.y,0);
		} else {
			blueWrap.transform.position = new Vector3 (playerIcon [playerNum].transform.position.x, playerIcon [playerNum].transform.position.y,0);

		}
		if(proSelectedPlayer!=-1){
			playerIcon [proSelectedPlayer].GetComponent<Animator> ().SetBool ("SelectingAnim", false);
		}
		playerIcon [playerNum].GetComponent<Animator> ().SetBool ("SelectingAnim", true);
		proSelectedPlayer = playerNum;
		PlayerInfo ();

	}

	/// <summary>
	/// Buys the icon held in proSelectedPlayer. With enough coins it hides the lock, enables the
	/// button and saves "UNLOCKn" and the reduced balance; for example, 3000 coins buying icon 2
	/// leaves 500. Otherwise NGText shows and the modal stays open.
	/// </summary>
	public void ModalOKBtn(){

		if (proSelectedPlayer == 7) {
			if(coin>=unlockNumBoss){
				playerLockIcon [proSelectedPlayer - 1].SetActive (false);
				playerIcon [proSelectedPlayer].GetComponent<Button> ().enabled = true;
				PlayerPrefs.SetInt ("UNLOCK" + proSelectedPlayer, 1);
				coin -= unlockNumBoss;
				CoinText.GetComponent<Text> ().text = coin.ToString ();
				PlayerPrefs.SetInt ("COIN", coin);
				PlayerPrefs.Save ();

				ModalPanel.SetActive (false);
			}else{
				NGText.SetActive (true);
			}
		} else {
			if(coin>=unlockNum){
				playerLockIcon [proSelectedPlayer - 1].SetActive (false);
				playerIcon [proSelectedPlayer].GetComponent<Button> ().enabled = true;
				PlayerPrefs.SetInt ("UNLOCK" + proSelectedPlayer, 1);
				coin -= unlockNum;
				CoinText.GetComponent<Text> ().text = coin.ToString ();
				PlayerPrefs.SetInt ("COIN", coin);
				PlayerPrefs.Save ();

				ModalPanel.SetActive (false);
			}else{
				NGText.SetActive (true);
			}
		}



	}

	public void ModalNGBtn(){
		// Hides NGText as well, so a failed attempt's message is gone when the modal next opens.
		NGText.SetActive (false);
		ModalPanel.SetActive (false);
	}

	/// <summary>
	/// dataDetail is indexed like playerIcon, so it needs an entry for every icon that can be
	/// tapped.
	/// </summary>
	private void PlayerInfo(){
		PleaseSelectText.SetActive (false);
		PlayerData.SetActive (true);
		PlayerImgOb.GetComponent<PlayerImg> ().ChangeImg (proSelectedPlayer);
		DataDetailOb.GetComponent<Image> ().sprite = dataDetail [proSelectedPlayer];
		switch (proSelectedPlayer){
		case 0://sho
			PlayerNameText.GetComponent<Text> ().text = "Sho";
			break;
		case 1://robert
			PlayerNameText.GetComponent<Text> ().text = "Robert";
			break;
		case 2://isaac
			PlayerNameText.GetComponent<Text> ().text = "Isaac";
			break;
		case 3://paul
			PlayerNameText.GetComponent<Text> ().text = "Paul";
			break;
		case 4://terry
			PlayerNameText.GetComponent<Text> ().text = "Terry";
			break;
		case 5://steve
			PlayerNameText.GetComponent<Text> ().text = "Steve";
			break;
		case 6://jack
			PlayerNameText.GetComponent<Text> ().text = "Jack";
			break;
		case 7://alex
			PlayerNameText.GetComponent<Text> ().text = "Alex";
			break;
		}
	}

	public void BackBtn(){
		p1SelectedFlag = false;
		FadeManager.Instance.LoadLevel ("Title", 0.3f);
	}

	/// <summary>
	/// The story-mode pick, reset to 0 in Start; Title also writes it when a saved run is resumed.
	/// </summary>
	public static int selectedPlayer=0;
}
