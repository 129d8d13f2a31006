/*
 * Drives a computer-controlled fighter whose body tilt works as a balance meter: each frame it
 * eases the body angle back toward upright, resizes the collider, and ends the round once the tilt
 * passes leftRotate or rightRotate. Start picks a character index, loads its sprites, fills the
 * timing and damage fields from a per-character table, then scales some of them by the static
 * Difficulty. During a round, Update rolls between attack, avoid and wait; the Attack and Avoid
 * coroutines set the doing, counter and static attacking flags, and HandsColliderNormal reads
 * PlayerHand's flags to push the body back by a normal or counter hit. Lose and PlayerFall close
 * the round.
 */
using UnityEngine;
using System.Collections;

public class EnemyHand : MonoBehaviour {

	public GameObject MainObject;
	public GameObject player;
	public GameObject foot;
	public GameObject body;
	public GameObject zyouwan;
	public GameObject zenwan;
	public GameObject counterText;
	public GameObject p1WinnerText;
	public GameObject[] p1WinIcon;
	public Sprite winIcon;
	public GameObject pauseBtn;

	/// <summary>
	/// doing is true from PushAtkBtn or PushAvoidBtn until the matching coroutine finishes; while
	/// it is true, delta stops growing and Update makes no new choice. damaging likewise blocks
	/// choices while a hit reaction plays.
	/// </summary>
	private bool doing;
	private bool damaging;
	/// <summary>
	/// attacking is static so other scripts can read it without a reference; it is true only during
	/// the strike part of Attack.
	/// </summary>
	public static bool attacking;
	/// <summary>
	/// counter marks the windows in which a hit from an attacking player deals weakCollider instead
	/// of normalCollider: the wind-up of an attack and the short moment after an avoid.
	/// </summary>
	private bool counter;
	private float delta;
	private float attackSpan;
	private float rightRotateSpeed = 0.2f;
	private float leftRotateSpeed = 0.1f;
	/// <summary>
	/// Angles are compared against localEulerAngles.z, which Unity reports in 0–360, so a right
	/// lean shows up as values above 180 and rightRotate 325 is a 35 degree lean, mirroring
	/// leftRotate 35.
	/// </summary>
	private float rightRotate = 325;
	private float leftRotate = 35;

	private float normalCollider = 10;//通常ダメージ量
	private float weakCollider = 25;//カウンター時のダメージ量

	private int atkBody = 20;//攻撃時右に傾く角度
	private float atk1 = 0.3f;//構えにはいるまで
	private float counterDelay = 0.15f;//カウンターになるまで
	private float atkDelay = 0.15f;//攻撃が終わってから
	private float atk2 = 0.2f;//次の攻撃にはいるまで
	private float attackGap = 0.3f;//攻撃が終わってから次の攻撃まで

	private float avoid0 = 0.2f;//回避の速度
	private float avoidDelay = 0.4f;//回避が終わってから
	private float avoid1 = 0.2f;//回避状態から戻るまで
	private float avoidGap = 0.1f;//回避から戻ってカウンターが有効な間

	private float colBodySpeed = 0.3f;//カウンター、通常ダメージ時に後ろに倒れる速度
	private float colArmSpeed0 = 0.3f;//後ろに倒れて腕が出るまで
	private float colArmDelay = 0.3f;//腕が出てから戻るまで
	private float colArmSpeed1 = 0.2f;//腕が出てから戻る速度

	public GameObject playerBody;
	/// <summary>
	/// atk0 has no initializer, so it is 0 until EnemyParams sets it.
	/// </summary>
	private float atk0;//攻撃するまで（振りかぶっているとき）
	private int player2Num;
	public Sprite[] footImg;//それぞれのキャラクターの画像
	public Sprite[] bodyImg;
	public Sprite[] zyouwanImg;
	public Sprite[] zenwanImg;
	public Sprite[] handImg;

	public static int JudgeCountE;//攻撃回数を数える変数
	public static int Difficulty = 4;//強さを変える数
	public static float atkPower = 1;

	public AudioClip kara;
	public AudioClip fall;

	//ステージの数に応じて使うキャラクターを変える
	//ステージの数がPlayer2の数より少ないときは、それに合わせてPlayer2に代わるキャラが変わる
	void Start () {
		// Example with selectedPlayer 2: stageCount 1, 2 and 3 map to indexes 0, 1 and 3, so index
		// 2 is never picked. The result must be a valid index for every sprite array, and only 0–8
		// get values from EnemyParams.
		if (Main.stageCount > PlayerSelect.selectedPlayer) {
			player2Num = Main.stageCount;
		} else {
			player2Num = Main.stageCount - 1;
		}

		EnemySprites ();//敵キャラの手と足の画像を取得
		// EnemyParams must run before DifficultyParams: the difficulty step multiplies the values
		// the table just set, and the reverse order would let the table overwrite the scaling.
		EnemyParams ();
		DifficultyParams ();
	}

	void Update () {

		//攻撃の睡眠時間を計測
		if (doing == false) {
			// Time is counted only while idle, so the wait before the next choice starts once an
			// action ends.
			delta += Time.deltaTime;
		}

		if (delta > attackSpan && Main.startFlag && doing == false && damaging == false) {
			
			// Random.Range with ints excludes the upper bound, giving 0..5: one in six attacks,
			// one in six avoids, four in six wait.
			int handChange = Random.Range (0, 6);
			delta = 0;

			if (handChange == 0) {//攻撃を6/1で実行する時

				if (playerBody.transform.localEulerAngles.z < 12) {//プレイヤーが攻撃してきた時
					// Example with leftRotate 35 and atkBody 20: the threshold is 15, so with the
					// body leaning back at 20 degrees the attack is skipped, since its extra 20
					// degrees would reach 40 and Update would count that as a loss past 35. At 10
					// degrees, or with a right lean above 180, it attacks.
					if (body.transform.localEulerAngles.z > leftRotate - atkBody) {
						if (body.transform.localEulerAngles.z > 180) {
							PushAtkBtn ();
						}
						//速い攻撃の移行隙
					} else {
						PushAtkBtn ();
					}
				} else {
					PushAtkBtn ();
				}

			} else if (handChange == 1) {//6/1で回避
				PushAvoidBtn ();

			} else {//構え
				// Waiting sets delta to 0.1 s short of attackSpan, so the next roll comes about
				// 0.1 s later instead of after a full attackSpan.
				delta = attackSpan - 0.1f;
			}

		}

		//体が反っている時と傾いている時で当たり判定の大きさを変えている
		if (body.transform.localEulerAngles.z > 20 && body.transform.localEulerAngles.z < 180) {
			// The taller collider covers the body while it leans back between 20 and 180 degrees;
			// any other angle uses the shorter one.
			this.GetComponent<BoxCollider2D>().size = new Vector2 (0.6f, 0.9f);//反ったやつ
		} else {
			this.GetComponent<BoxCollider2D>().size = new Vector2 (0.6f, 0.7f);//右折れ
		}

		// The body turns back by a fixed step per frame, not per second. Once it passes
		// leftRotate, Lose clears Main.startFlag before its first wait, so this check does not
		// start Lose and PlayerFall again on later frames.
		if (body.transform.localEulerAngles.z > 1 && body.transform.localEulerAngles.z < 180 && Main.startFlag == true) {
			body.transform.Rotate (new Vector3 (0, 0, -leftRotateSpeed));//左に戻る
			if (body.transform.localEulerAngles.z > leftRotate) {//左に負ける
				StartCoroutine ("Lose", false);
				StartCoroutine ("PlayerFall", 0);
			}

		} 
		// Mirror of the left case: an angle between 180 and 359 is turned forward toward 360, and
		// dropping below rightRotate means the right lean went too far, so the fall uses direction
		// 1.
		if (body.transform.localEulerAngles.z < 359 && body.transform.localEulerAngles.z > 180 && Main.startFlag == true) {//右に戻る
			body.transform.Rotate (new Vector3 (0, 0, rightRotateSpeed));
			if (body.transform.localEulerAngles.z < rightRotate) {//右に負ける
				StartCoroutine ("Lose", false);
				StartCoroutine ("PlayerFall", 1);
			}
		} 
	}

	//攻撃
	public void PushAtkBtn () {
		// Setting doing first stops Update from starting a second action during this one. The body
		// is then tweened atkBody degrees further toward the left-loss side, which is why Update
		// checks the lean before attacking.
		doing = true;
		StartCoroutine ("Attack");
		JudgeCountE++;
		GetComponent<AudioSource> ().PlayOneShot (kara);

		iTween.RotateTo (body, iTween.Hash ("z", body.transform.localEulerAngles.z + atkBody, "EaseType", "easeInSine", "time", 0.2f));
	}

	IEnumerator Attack () {
		counter = true;
		// Timeline for character 0: counter is on from 0 to 0.15 s, attacking from 0 to 0.3 s, and
		// doing clears at 0.6 s once attackGap has passed.
		yield return new WaitForSeconds (atk0);//攻撃するまで（振りかぶっている間）
		attacking = true;
		iTween.RotateTo (zyouwan, iTween.Hash("z",-85,"time",atk1));
		iTween.RotateTo (zenwan, iTween.Hash("z",-90,"time",atk1));
		iTween.RotateTo (gameObject, iTween.Hash("z", -180,"time",atk1));
		yield return new WaitForSeconds (counterDelay);//カウンターになるまで（構える瞬間）
		counter = false;
		yield return new WaitForSeconds (atkDelay);//カウンターじゃなくなるまで
		attacking = false;
		iTween.RotateTo (zyouwan, iTween.Hash("z",-15,"time",atk2));//戻る
		iTween.RotateTo (zenwan, iTween.Hash("z",-160,"time",atk2));
		iTween.RotateTo (gameObject, iTween.Hash("z", -180,"time",atk2));
		yield return new WaitForSeconds (attackGap);//攻撃が終わってから次の攻撃までの移行隙
		doing = false;
	}


	//回避
	public void PushAvoidBtn () {
		doing = true;
		JudgeCountE++;
		GetComponent<AudioSource> ().PlayOneShot (kara);
		StartCoroutine ("Avoid");
	}

	IEnumerator Avoid () {
		// Disabling the collider makes the enemy unhittable for the whole avoidDelay; re-enabling
		// it and opening counter for avoidGap gives the player a short window to land a counter
		// hit, 0.1 s for character 0.
		this.GetComponent<BoxCollider2D>().enabled = false;
		iTween.RotateTo (zyouwan, iTween.Hash("z", -140, "time", avoid0));
		iTween.RotateTo (zenwan, iTween.Hash("z", -170, "time", avoid0));
		iTween.RotateTo (gameObject, iTween.Hash("z", -200, "time", avoid0));
		yield return new WaitForSeconds (avoidDelay);
		iTween.RotateTo (zyouwan, iTween.Hash("z", -15, "time", avoid1));
		iTween.RotateTo (zenwan, iTween.Hash("z", -160, "time", avoid1));
		iTween.RotateTo (gameObject, iTween.Hash("z", 180, "time", avoid1));
		this.GetComponent<BoxCollider2D>().enabled = true;
		counter = true;
		yield return new WaitForSeconds (avoidGap);
		counter = false;
		doing = false;
	}

	//体力を減らす
	void OnTriggerEnter2D (Collider2D collider) {//当たったらダメージを与える
		// Any trigger entering this collider starts a damage reaction; damaging stays true until
		// HandsColliderNormal finishes, keeping Update from choosing a new action meanwhile.
		StartCoroutine ("HandsColliderNormal");
		damaging = true;
	}

	IEnumerator HandsColliderNormal () {//ダメージを加える
		// A counter needs both this enemy's counter window and PlayerHand.attacking. The body is
		// turned toward the right-loss side by the damage times the player's atkPower; for
		// example, weakCollider 25 with atkPower 1 from upright aims at -25, against rightRotate
		// 325, which is 35 degrees.
		if (counter && PlayerHand.attacking) {
			iTween.RotateTo (body, iTween.Hash ("z", body.transform.localEulerAngles.z - weakCollider * PlayerHand.atkPower, "time", colBodySpeed));
			StartCoroutine ("CounterTextOn");
		} else {
			iTween.RotateTo (body, iTween.Hash ("z", body.transform.localEulerAngles.z - normalCollider * PlayerHand.atkPower, "time", colBodySpeed));
		}

		iTween.RotateTo (zyouwan, iTween.Hash("z", 10, "time", colArmSpeed0));
		iTween.RotateTo (zenwan, iTween.Hash("z", -170, "time", colArmSpeed0));
		iTween.RotateTo (gameObject, iTween.Hash("z", -190, "time", colArmSpeed0));
		// The arm reaction takes colArmSpeed0, waits colArmDelay, then starts returning; damaging
		// is cleared as soon as the return tweens start, not when they end.
		yield return new WaitForSeconds (colArmDelay);
		iTween.RotateTo (zyouwan, iTween.Hash("z", -15, "time", colArmSpeed1));
		iTween.RotateTo (zenwan, iTween.Hash("z", -160, "time", colArmSpeed1));
		iTween.RotateTo (gameObject, iTween.Hash("z", 180, "time", colArmSpeed1));
		damaging = false;
	}

	IEnumerator CounterTextOn () {
		counterText.SetActive (true);
		// The counter text stays visible for one second.
		yield return new WaitForSeconds (1);
		counterText.SetActive (false);
	}

	//敵が負ける
	public IEnumerator Lose(bool timeUpKey){
		// Scores are added before the startFlag guard below, and only when they are non-negative.
		float timeS = Main.timeScore;
		float teqS = Main.teqScore;

		if(timeS >= 0){
			Main.stageTimeScore += timeS;
			Main.score += timeS;
		}
		if(teqS >= 0){
			Main.stageTeqScore += teqS;
			Main.score += teqS;
		}

		pauseBtn.GetComponent<UnityEngine.UI.Button> ().enabled = false;
		// Clearing Main.startFlag here makes a round end once. timeUpKey lets a time-out call run
		// even after startFlag is already false, and it skips the 1.5 s wait that lets the fall
		// play.
		if(Main.startFlag == true || timeUpKey == true){
			Main.startFlag = false;
			Main.player1Point++;

			if(timeUpKey == false){
				yield return new WaitForSeconds (1.5f);
			}

			p1WinnerText.SetActive (true);
			iTween.ScaleTo (p1WinnerText, iTween.Hash ("x",1,"y",1,"time",0.5f));
			// The first and second wins each fill one icon slot; at 2 points the match is decided
			// and Main's GetPoint2 takes over, otherwise the scene is reloaded for the next round.
			if(Main.player1Point == 1){
				p1WinIcon [0].GetComponent<UnityEngine.UI.Image> ().sprite = winIcon;//アイコンを付ける
			}
			if(Main.player1Point == 2){
				p1WinIcon [1].GetComponent<UnityEngine.UI.Image> ().sprite = winIcon;//アイコンを付ける
			}
			yield return new WaitForSeconds (2);

			//Main側で実行
			if(Main.player1Point == 2){//2P目に聞くと勝敗がつくとき
				p1WinnerText.SetActive (false);
				MainObject.GetComponent<Main> ().StartCoroutine ("GetPoint2", 1);
			}else{//勝敗がつかない時（つまり、1P目）
				GameObject.Find("InsteManager").GetComponent<InsteManager>().InsteDestroy();
				FadeManager.Instance.LoadLevel ("Main", 0.2f);
			}
		}
	}

	IEnumerator PlayerFall (int dir) {
		// Disabling the collider stops further hits while falling; the sorting orders keep the
		// parts stacked foot, body, zyouwan, zenwan, then this object on top.
		this.GetComponent<BoxCollider2D>().enabled = false;
		foot.GetComponent<SpriteRenderer> ().sortingOrder = 5;
		body.GetComponent<SpriteRenderer> ().sortingOrder = 6;
		zyouwan.GetComponent<SpriteRenderer> ().sortingOrder = 7;
		zenwan.GetComponent<SpriteRenderer> ().sortingOrder = 8;
		GetComponent<SpriteRenderer> ().sortingOrder = 9;

		// dir 0 comes from the left-loss check and tips the fighter left, dir 1 from the
		// right-loss check; after 0.5 s the player object is dropped to y -10.
		if (dir == 0) {//倒す方向の指示
			iTween.RotateTo (foot, iTween.Hash ("z", 45, "time", 0.5f, "easetype", "easeInQuad"));
			iTween.RotateTo (body, iTween.Hash ("z", 90, "time", 5));
		} else {
			iTween.RotateTo (foot, iTween.Hash ("z", -45, "time", 0.5f, "easetype", "easeInQuad"));
			iTween.RotateTo (body, iTween.Hash ("z", -80, "time", 5));
		}
			yield return new WaitForSeconds (0.5f);
			//下に落とす
			iTween.MoveTo (player, iTween.Hash ("position", new Vector3 (0, -10, 0), "time", 3.5f, "easetype", "easeOutCirc"));
			GetComponent<AudioSource> ().PlayOneShot (fall);
	} 

	//敵キャラの画像を予め用意されている素材から取る
	void EnemySprites () {
		// player2Num must be a valid index into all five sprite arrays.
		foot.GetComponent<SpriteRenderer> ().sprite = footImg[player2Num];
		body.GetComponent<SpriteRenderer> ().sprite = bodyImg[player2Num];
		zyouwan.GetComponent<SpriteRenderer> ().sprite = zyouwanImg[player2Num];
		zenwan.GetComponent<SpriteRenderer> ().sprite = zenwanImg[player2Num];
		GetComponent<SpriteRenderer> ().sprite = handImg[player2Num];
	}

	void EnemyParams () {
		// Each case sets the full set of tuning fields for one character. An index outside 0–8
		// leaves the field initializers in place, and the static atkPower keeps whatever value it
		// last had.
		switch (player2Num) {
		case 0:
			rightRotateSpeed = 0.2f;
			leftRotateSpeed = 0.1f;
			rightRotate = 325f;
			leftRotate = 35f;

			atkPower = 1;
			normalCollider = 10;
			weakCollider = 25;

			atkBody = 20;
			atk0 = 0;
			atk1 = 0.3f;
			counterDelay = 0.15f;
			atkDelay = 0.15f;
			atk2 = 0.2f;
			attackGap = 0.3f;

			avoid0 = 0.2f;
			avoidDelay = 0.4f;
			avoid1 = 0.2f;
			avoidGap = 0.1f;

			colBodySpeed = 0.3f;
			colArmSpeed0 = 0.3f;
			colArmDelay = 0.3f;
			colArmSpeed1 = 0.2f;
			break;

		case 1:
			rightRotateSpeed = 0.2f;
			leftRotateSpeed = 0.1f;
			rightRotate = 330f;
			leftRotate = 30f;

			atkPower = 1.25f;
			normalCollider = 10f;
			weakCollider = 25f;


			atkBody = 15;
			atk0 = 0.05f;
			atk1 = 0.5f;
			counterDelay = 0.15f;
			atkDelay = 0.05f;
			atk2 = 0.3f;
			attackGap = 0.4f;

			avoid0 = 0.2f;
			avoidDelay = 0.4f;
			avoid1 = 0.3f;
			avoidGap = 0.2f;

			colBodySpeed = 0.5f;
			colArmSpeed0 = 0.5f;
			colArmDelay = 0.5f;
			colArmSpeed1 = 0.4f;
			break;
		
		case 2:
			rightRotateSpeed = 0.2f;
			leftRotateSpeed = 0.1f;
			rightRotate = 330f;
			leftRotate = 30f;

			atkPower = 0.85f;
			normalCollider = 10;
			weakCollider = 25;


			atkBody = 15;
			atk0 = 0;
			atk1 = 0.15f;
			counterDelay = 0.15f;
			atkDelay = 0.05f;
			atk2 = 0.2f;
			attackGap = 0.2f;

			avoid0 = 0.1f;
			avoidDelay = 0.4f;
			avoid1 = 0.1f;
			avoidGap = 0.065f;


			colBodySpeed = 0.25f;
			colArmSpeed0 = 0.25f;
			colArmDelay = 0.25f;
			colArmSpeed1 = 0.2f;
			break;

		case 3:
			rightRotateSpeed = 0.2f;
			leftRotateSpeed = 0.1f;
			rightRotate = 320f;
			leftRotate = 40f;

			atkPower = 0.85f;
			normalCollider = 10f;
			weakCollider = 25f;
			atkBody = 17;
			atk0 = 0.05f;
			atk1 = 0.5f;
			counterDelay = 0.15f;
			atkDelay = 0.05f;
			atk2 = 0.3f;
			attackGap = 0.4f;

			avoid0 = 0.2f;
			avoidDelay = 0.4f;
			avoid1 = 0.2f;
			avoidGap = 0.15f;

			colBodySpeed = 0.5f;
			colArmSpeed0 = 0.5f;
			colArmDelay = 0.5f;
			colArmSpeed1 = 0.4f;
			break;

		case 4:
			rightRotateSpeed = 0.2f;
			leftRotateSpeed = 0.1f;
			rightRotate = 330f;
			leftRotate = 30f;

			atkPower = 1.15f;
			normalCollider = 11.5f;
			weakCollider = 28.75f;


			atkBody = 20;
			atk0 = 0;
			atk1 = 0.2f;
			counterDelay = 0.15f;
			atkDelay = 0.1f;
			atk2 = 0.2f;
			attackGap = 0.25f;

			avoid0 = 0.2f;
			avoidDelay = 0.4f;
			avoid1 = 0.2f;
			avoidGap = 0.08f;


			colBodySpeed = 0.27f;
			colArmSpeed0 = 0.27f;
			colArmDelay = 0.27f;
			colArmSpeed1 = 0.2f;
			break;

		case 5:
			rightRotateSpeed = 0.2f;
			leftRotateSpeed = 0.1f;
			rightRotate = 322f;
			leftRotate = 38f;

			atkPower = 1.15f;
			normalCollider = 10f;
			weakCollider = 25f;
			atkBody = 20;
			atk0 = 0.07f;
			atk1 = 0.5f;
			counterDelay = 0.15f;
			atkDelay = 0.05f;
			atk2 = 0.3f;
			attackGap = 0.4f;

			avoid0 = 0.2f;
			avoidDelay = 0.4f;
			avoid1 = 0.3f;
			avoidGap = 0.2f;

			colBodySpeed = 0.5f;
			colArmSpeed0 = 0.5f;
			colArmDelay = 0.5f;
			colArmSpeed1 = 0.4f;
			break;

		case 6:
			rightRotateSpeed = 0.2f;
			leftRotateSpeed = 0.1f;
			rightRotate = 322f;
			leftRotate = 38f;

			atkPower = 0.75f;
			normalCollider = 10;
			weakCollider = 25;


			atkBody = 17;
			atk0 = 0;
			atk1 = 0.2f;
			counterDelay = 0.15f;
			atkDelay = 0.1f;
			atk2 = 0.2f;
			attackGap = 0.25f;

			avoid0 = 0.2f;
			avoidDelay = 0.4f;
			avoid1 = 0.2f;
			avoidGap = 0.08f;


			colBodySpeed = 0.27f;
			colArmSpeed0 = 0.27f;
			colArmDelay = 0.27f;
			colArmSpeed1 = 0.2f;
			break;

		case 7:
			rightRotateSpeed = 0.2f;
			leftRotateSpeed = 0.1f;
			rightRotate = 320f;
			leftRotate = 40f;

			atkPower = 1.2f;
			normalCollider = 10;
			weakCollider = 25;
			atkBody = 17;
			atk0 = 0f;
			atk1 = 0.15f;
			counterDelay = 0.13f;
			atkDelay = 0.07f;
			atk2 = 0.2f;
			attackGap = 0.2f;

			avoid0 = 0.1f;
			avoidDelay = 0.4f;
			avoid1 = 0.1f;
			avoidGap = 0.07f;

			colBodySpeed = 0.25f;
			colArmSpeed0 = 0.25f;
			colArmDelay = 0.25f;
			colArmSpeed1 = 0.2f;
			break;

		case 8:
			rightRotateSpeed = 0.25f;
			leftRotateSpeed = 0.3f;
			rightRotate = 315f;
			leftRotate = 45f;

			atkPower = 1.5f;
			normalCollider = 7;
			weakCollider = 20;
			atkBody = 17;
			atk0 = 0.3f;
			atk1 = 0.2f;
			counterDelay = 0.15f;
			atkDelay = 0.2f;
			atk2 = 0.2f;
			attackGap = 0.3f;

			avoid0 = 0.2f;
			avoidDelay = 0.4f;
			avoid1 = 0.3f;
			avoidGap = 0.1f;

			colBodySpeed = 0.50f;
			colArmSpeed0 = 0.50f;
			colArmDelay = 0.50f;
			colArmSpeed1 = 0.4f;
			break;
		}
			
	}

	//強さは５段階
	void DifficultyParams () {
		// Lower levels make the enemy weaker: Difficulty 1 moves both loss angles closer to
		// upright, lowers atkPower and raises the damage taken, and 5 does the opposite. For
		// character 0 at level 5, leftRotate 35 becomes 43.75, rightRotate 325 becomes 315.25 and
		// normalCollider 10 becomes 7. Values outside 1–5 change nothing.
		switch (Difficulty) {
		case 1:
			rightRotate *= 1.015f;
			leftRotate *= 0.83f;
			atkPower *= 0.7f;
			normalCollider *= 1.5f;
			weakCollider *= 1.3f;
			break;

		case 2:
			rightRotate *= 1.00375f;
			leftRotate *= 0.935f;
			atkPower *= 0.8375f;
			normalCollider *= 1.3f;
			weakCollider *= 1.175f;
			break;

		case 3:
			rightRotate *= 0.9925f;
			leftRotate *= 1.04f;
			atkPower *= 0.975f;
			normalCollider *= 1.1f;
			weakCollider *= 1.05f;
			break;

		case 4:
			rightRotate *= 0.98125f;
			leftRotate *= 1.145f;
			atkPower *= 1.1125f;
			normalCollider *= 0.9f;
			weakCollider *= 0.925f;
			break;

		case 5:
			rightRotate *= 0.970f;
			leftRotate *= 1.25f;
			atkPower *= 1.25f;
			normalCollider *= 0.7f;
			weakCollider *= 0.8f;
			break;
		}
	}
}
