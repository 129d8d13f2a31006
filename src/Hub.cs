/*
 * Shows an interstitial screen before a match, then moves on after two seconds. It picks the
 * heading from Main.stageCount, or a battle heading when PlayerSelect.fromScene is not 0. It sets
 * both fighters' images and names and turns off three named BGM sources. When fromScene is 0 it
 * also shows the stage road with a pin over the current stage, and GoToMain then loads Main
 * instead of VSMode.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Hub : MonoBehaviour {

	public GameObject stageText;
	public GameObject stageRoad;
	public GameObject pin;
	public GameObject exCountText;
	public GameObject exStageRoad;
	public GameObject[] pinPos;
	public GameObject PlayerImgOb1;
	public GameObject PlayerImgOb2;
	public GameObject Player1Name;
	public GameObject Player2Name;
	public GameObject EXFilter;

	private int player1Num;
	private int player2Num;

	// Use this for initialization
	void Start () {
		if (Main.stageCount == 7)
		{
			stageText.GetComponent<Text>().text = "Final Stage";
		}
		else if (Main.stageCount == 8)
		{
			stageText.GetComponent<Text>().text = "Extra Stage";
			EXFilter.SetActive(false);
		}
		else
		{
			stageText.GetComponent<Text>().text = "Stage " + Main.stageCount; 
		}

		// Placed after the stage branch so it overrides whatever heading that branch set.
		if (PlayerSelect.fromScene == 1)
		{
			stageText.GetComponent<Text>().text = "Battle Stage";
		}

		#region プレイヤーの画像チェンジと名前表示

		if (PlayerSelect.fromScene == 0)
		{
			player1Num = PlayerSelect.selectedPlayer;
			// Skips the player's own fighter when choosing the opponent. With selectedPlayer 3,
			// stages 1 to 3 give opponents 0 to 2, and stage 4 gives 4.
			if (Main.stageCount > player1Num)
			{
				player2Num = Main.stageCount;
			}
			else
			{
				player2Num = Main.stageCount - 1;
			}
		}
		else
		{
			player1Num = PlayerSelect.selectedP1Num;
			player2Num = PlayerSelect.selectedP2Num;
		}

		PlayerSprites();
		PlayerNames();
		#endregion

		if (PlayerSelect.fromScene == 0)
		{
			stageText.transform.position = new Vector3(stageText.transform.position.x, stageText.transform.position.y + 0.5f,0);

			//ストーリーモードならそのままストーリーとステージピンを表示する
			stageRoad.SetActive(true);
			pin.SetActive(true);

			// Needs stageCount of at least 1 and no more than pinPos.Length, or the index falls
			// outside the array.
			pin.transform.position = new Vector3(pinPos[Main.stageCount - 1].transform.position.x, pin.transform.position.y, pin.transform.position.z);
		}

		// GameObject.Find returns null when no object has that name, and GetComponent on it then
		// throws, so all three objects must exist in the loaded scenes.
		GameObject.Find("HomeBGM").GetComponent<AudioSource>().enabled = false;
		GameObject.Find("BattleBGM1").GetComponent<AudioSource>().enabled = false;
		GameObject.Find("BattleBGM2").GetComponent<AudioSource>().enabled = false;

		Invoke("GoToMain", 2.0f);
	}

	void GoToMain()
	{
		if (PlayerSelect.fromScene == 0)
		{
			FadeManager.Instance.LoadLevel("Main", 0.2f);
		}
		else
		{
			FadeManager.Instance.LoadLevel("VSMode", 0.2f);
		}
	}

	void PlayerSprites()
	{
		PlayerImgOb1.GetComponent<PlayerImg>().ChangeImg(player1Num);
		PlayerImgOb2.GetComponent<PlayerImg>().ChangeImg(player2Num);
	}

	void PlayerNames()
	{
		// Numbers outside 0 to 8 match no case and leave the name text as it was.
		switch (player1Num)
		{
			case 0:
				Player1Name.GetComponent<Text>().text = "Sho";
				break;
			case 1:
				Player1Name.GetComponent<Text>().text = "Robert";
				break;
			case 2:
				Player1Name.GetComponent<Text>().text = "Isaac";
				break;
			case 3:
				Player1Name.GetComponent<Text>().text = "Paul";
				break;
			case 4:
				Player1Name.GetComponent<Text>().text = "Terry";
				break;
			case 5:
				Player1Name.GetComponent<Text>().text = "Steve";
				break;
			case 6:
				Player1Name.GetComponent<Text>().text = "Jack";
				break;
			case 7:
				Player1Name.GetComponent<Text>().text = "Alex";
				break;
			case 8:
				Player1Name.GetComponent<Text>().text = "Evil Sho";
				break;
		}

		switch (player2Num)
		{
			case 0:
				Player2Name.GetComponent<Text>().text = "Sho";
				break;
			case 1:
				Player2Name.GetComponent<Text>().text = "Robert";
				break;
			case 2:
				Player2Name.GetComponent<Text>().text = "Isaac";
				break;
			case 3:
				Player2Name.GetComponent<Text>().text = "Paul";
				break;
			case 4:
				Player2Name.GetComponent<Text>().text = "Terry";
				break;
			case 5:
				Player2Name.GetComponent<Text>().text = "Steve";
				break;
			case 6:
				Player2Name.GetComponent<Text>().text = "Jack";
				break;
			case 7:
				Player2Name.GetComponent<Text>().text = "Alex";
				break;
			case 8:
				Player2Name.GetComponent<Text>().text = "Evil Sho";
				break;
		}
	}

}
