/*
 * Drives the tutorial opponent's arm. Its scripted or triggered attacks and dodges play as iTween
 * rotations of zyouwan, zenwan and this hand, while Update watches the body's tilt and starts a
 * fall once it leans past a limit. Hits arrive through OnTriggerEnter2D and tilt the body by an
 * amount scaled by TutoPlayerHand.atkPower. The tilt is larger when this hand's counter flag is up
 * while the player's static attacking flag is set. PlayerFall advances Tutorial.TutoCount and
 * reloads the Tutorial scene, so each stage ends when this body tips far enough.
 */
using UnityEngine;
using System.Collections;

public class TutoEnemyHand : MonoBehaviour {

	public GameObject player;

	public GameObject foot;
	public GameObject body;
	public GameObject zyouwan;
	public GameObject zenwan;

	public GameObject counterText;

	bool doing;
	bool damaging;
	/// <summary>
	/// Static so TutoPlayerHand can read it when weighing a counter hit; Attack keeps it true for
	/// 0.3 s of the swing.
	/// </summary>
	public static bool attacking;
	/// <summary>
	/// This hand's counter window: a player hit landing while it is true uses weakCollider instead
	/// of normalCollider.
	/// </summary>
	bool counter;

	float delta;
	float attackSpan;

	public GameObject TitleText;
	public GameObject TutoText;

	public GameObject AtkTapIcon;
	public GameObject DogTapIcon;

	//決まり文字
	private float rightRotateSpeed = 0.2f;
	private float leftRotateSpeed = 0.1f;
	private int rightRotate = 335;
	private int leftRotate = 25;
	/// <summary>
	/// Tilt per hit before scaling by the player's atkPower: 10 × 1.5 = 15 degrees for a normal
	/// hit, 17 × 1.5 = 25.5 for a counter hit.
	/// </summary>
	private float normalCollider = 10;
	private float weakCollider = 17;
	/// <summary>
	/// Forward lean added by each of this hand's own attacks: from 0, two attacks reach 30, past
	/// leftRotate (25), and start a fall.
	/// </summary>
	private int atkBody = 15;
	
	private float atk0;
	private float atk1 = 0.3f;
	private float counterDelay = 0.15f;
	private float atkDelay = 0.15f;
	private float atk2 = 0.2f;	
	private float attackGap = 0.3f;	

	private float avoid0 = 0.2f;
	private float avoidDelay = 0.4f;
	private float avoid1 = 0.2f;
	private float avoidGap = 0.2f;

	private float colBodySpeed = 0.3f;
	private float colArmSpeed0 = 0.3f;
	private float colArmDelay = 0.3f;
	private float colArmSpeed1 = 0.2f;
	
	public AudioClip kara;
	public AudioClip fall;

	public static float atkPower = 1.3f;

	private int sc;

	/// <summary>
	/// Static count, incremented once per attack or dodge this hand starts.
	/// </summary>
	public static int JudgeCountE;

	private int player2Num;

	//決まり文字ここまで
	
	// Use this for initialization
	void Start () {


		// Stage 2/3: the opponent swings once by itself 0.7 s after the scene loads.
		if (Tutorial.TutoCount == 1) {
			
			Invoke ("PushAtkBtn", 0.7f);
			
		}
		
		// Stage 3/3: the arm is raised and the collider turned off, so the player can only land
		// hits after ArmDown lowers it.
		if (Tutorial.TutoCount == 2) {
			
			Invoke ("ArmUp", 0.7f);
			
		}
			
	}
	
	// Update is called once per frame
	void Update () {

		// localEulerAngles.z is reported in 0–360, so a lean toward positive z reads 1–180 and a
		// lean toward negative z reads 180–359; below 1 or above 359 counts as upright.
		if (body.transform.localEulerAngles.z > 1) {
			if (body.transform.localEulerAngles.z < 180) {
				if (Tutorial.StartFlag) {
										
					if (body.transform.localEulerAngles.z > leftRotate) {
						StartCoroutine ("PlayerFall", 0);
						// Cleared so only one fall starts; Tutorial.Start sets it true again after
						// the reload.
						Tutorial.StartFlag = false;
						DogTapIcon.SetActive (false);
						
					}
				}
			}
		}
		
		if (body.transform.localEulerAngles.z < 359) {
			if (body.transform.localEulerAngles.z > 180) {
				if (Tutorial.StartFlag) {
										
					// Example: a normal hit from 0 gives −15, read as 345; a second gives 330,
					// below rightRotate (335), so the fall starts with dir 1. One counter hit of
					// 25.5 already reads 334.5.
					if (body.transform.localEulerAngles.z < rightRotate) {
						StartCoroutine ("PlayerFall", 1);
						Tutorial.StartFlag = false;
						AtkTapIcon.SetActive (false);
						
					}
				}
			}
		}
		
	}

	//攻撃ボタンが押されたとき
	public void PushAtkBtn () {
		
		// Called by Start's Invoke and by TutoPlayerHand.PushAvoidBtn; no doing or damaging check
		// is made here.
		doing = true;
		StartCoroutine ("Attack");

		JudgeCountE++;
		GetComponent<AudioSource>().PlayOneShot(kara);
		iTween.RotateTo (body, iTween.Hash ("z", body.transform.localEulerAngles.z + atkBody, "time", 0.3f));

	}
	
	//攻撃だぁ
	IEnumerator Attack () {
		counter = true;
		// atk0 keeps its default of 0, so attacking turns on from the next frame, while counter is
		// already true for the first 0.15 s.
		yield return new WaitForSeconds (atk0);
		attacking = true;
		
		iTween.RotateTo (zyouwan, iTween.Hash ("z",  -85, "time",  atk1));
		iTween.RotateTo (zenwan, iTween.Hash ("z",  -90, "time", atk1));
		iTween.RotateTo (gameObject, iTween.Hash ("z",  -180, "time",  atk1));
		
		yield return new WaitForSeconds (counterDelay);
		counter = false;
		yield return new WaitForSeconds (atkDelay);
		attacking = false;
				
		iTween.RotateTo (zyouwan, iTween.Hash ("z", -15, "time", atk2));
		iTween.RotateTo (zenwan, iTween.Hash ("z", -160, "time", atk2));
		iTween.RotateTo (gameObject, iTween.Hash ("z", -180, "time", atk2));

		yield return new WaitForSeconds (attackGap);
		doing = false;
		
	}
	
	//回避ボタンぽち
	public void PushAvoidBtn () {
		
		doing = true;
		
		JudgeCountE++;
		GetComponent<AudioSource>().PlayOneShot(kara);
		StartCoroutine ("Avoid");
		
	}
	
	//回避をせねば
	IEnumerator Avoid () {
		
		// The collider stays off during the 0.4 s pulled-back pose, so contact from the player's
		// hand cannot register a hit.
		GetComponent<BoxCollider2D>().enabled = false;
		
		iTween.RotateTo (zyouwan, iTween.Hash ("z", -140, "time", avoid0));
		iTween.RotateTo (zenwan, iTween.Hash ("z", -170, "time", avoid0));
		iTween.RotateTo (gameObject, iTween.Hash ("z", -200, "time", avoid0));
		
		yield return new WaitForSeconds (avoidDelay);
		
		iTween.RotateTo (zyouwan, iTween.Hash ("z", -15, "time", avoid1));
		iTween.RotateTo (zenwan, iTween.Hash ("z", -160, "time", avoid1));
		iTween.RotateTo (gameObject, iTween.Hash ("z", 180, "time",  avoid1));
		
		GetComponent<BoxCollider2D>().enabled = true;
		
		// After a dodge the counter window stays open for avoidGap (0.2 s).
		counter = true;
		
		yield return new WaitForSeconds (avoidGap);
		
		counter = false;
		doing = false;
		
	}
	
	//腕あげあげ
	void ArmUp () {

		StartCoroutine ("ArmUpCol");
		
	}
	
	IEnumerator ArmUpCol () {
		
		GetComponent<BoxCollider2D>().enabled = false;
		
		iTween.RotateTo (zyouwan, iTween.Hash ("z", -140, "time", avoid0));
		iTween.RotateTo (zenwan, iTween.Hash ("z", -170, "time", avoid0));
		iTween.RotateTo (gameObject, iTween.Hash ("z", -200, "time", avoid0));
		yield return new WaitForSeconds (avoidDelay);
		
	}
		
	//チュートリアル終わり
	public void ArmDown () {
		
		StartCoroutine ("ArmDownCol");
		
	}
	
	IEnumerator ArmDownCol () {
		
		// Reached from TutoPlayerHand.PushAtkBtn in stage 3/3: lowering the arm opens a 0.5 s
		// counter window for the incoming player swing, then ArmUp raises the arm again.
		counter = true;
		
		iTween.RotateTo (zyouwan, iTween.Hash ("z", -15, "time", avoid1));
		iTween.RotateTo (zenwan, iTween.Hash ("z", -160, "time", avoid1));
		iTween.RotateTo (gameObject, iTween.Hash ("z", 180, "time",  avoid1));
		
		GetComponent<BoxCollider2D>().enabled = true;
		
		yield return new WaitForSeconds (0.5f);
		counter = false;
		
		doing = false;
		
		ArmUp ();
		
	}
	
	//コライダーだ
	void OnTriggerEnter2D (Collider2D collider) {
		// The coroutine runs to its first yield before damaging is set, and resets it only after
		// colArmDelay, so damaging holds for about 0.3 s.
		StartCoroutine ("HandsColliderNormal");
		damaging = true;
	}

	IEnumerator HandsColliderNormal () {

		if (counter && TutoPlayerHand.attacking) {
			// Counter hit: the body's z drops by 25.5 degrees instead of 15, and the counter text
			// shows for 1 s.
			iTween.RotateTo (body, iTween.Hash ("z",  body.transform.localEulerAngles.z - weakCollider * TutoPlayerHand.atkPower, "time", colBodySpeed));
			StartCoroutine ("CounterTextOn");
		} else {
			iTween.RotateTo (body, iTween.Hash ("z",  body.transform.localEulerAngles.z - normalCollider * TutoPlayerHand.atkPower, "time", colBodySpeed));
		}
				
		iTween.RotateTo (zyouwan, iTween.Hash ("z",  10, "time", colArmSpeed0));
		iTween.RotateTo (zenwan, iTween.Hash ("z",  -170, "time", colArmSpeed0));
		iTween.RotateTo (gameObject, iTween.Hash ("z", -190, "time", colArmSpeed0));
		
		yield return new WaitForSeconds (colArmDelay);
		
		iTween.RotateTo (zyouwan, iTween.Hash ("z", -15, "time", colArmSpeed1));
		iTween.RotateTo (zenwan, iTween.Hash ("z", -160 , "time", colArmSpeed1));
		iTween.RotateTo (gameObject, iTween.Hash ("z", 180, "time", colArmSpeed1));
	
		damaging = false;

	}
	
	IEnumerator CounterTextOn () {
		counterText.SetActive (true);
		yield return new WaitForSeconds (1f);
		counterText.SetActive (false);
	}
	
	//プレイヤーが倒れると
	IEnumerator PlayerFall (int dir) {
		
		//もう戦えないね
		GetComponent<BoxCollider2D>().enabled = false;
		
		
		// Puts this figure's sprites at sorting orders 5–9 during the fall.
		foot.GetComponent<SpriteRenderer>().sortingOrder = 5;
		body.GetComponent<SpriteRenderer>().sortingOrder = 6;
		zyouwan.GetComponent<SpriteRenderer>().sortingOrder = 7;
		zenwan.GetComponent<SpriteRenderer>().sortingOrder = 8;
		GetComponent<SpriteRenderer>().sortingOrder = 9;
		
		if (dir == 0) {
			iTween.RotateTo (foot,  iTween.Hash ("z", 45, "time", 0.5f, "easetype", "easeInQuad"));
			iTween.RotateTo (body, iTween.Hash ("z", 90, "time", 5f));
		} else {
			iTween.RotateTo (foot, iTween.Hash ("z", -45, "time", 0.5f, "easetype", "easeInQuad"));
			iTween.RotateTo (body, iTween.Hash ("z", -80, "time", 5f));
		}
		
		yield return new WaitForSeconds (0.5f);
		
		//転倒音
		iTween.MoveTo (player, iTween.Hash ("position", new Vector3 (0, -10, 0), "time", 3.5f, "easetype", "easeOutCirc"));
		GetComponent<AudioSource>().PlayOneShot(fall);
		yield return new WaitForSeconds (1.5f);
		// TutoCount is static, so it survives the scene reload and Tutorial.Start shows the next
		// stage.
		Tutorial.TutoCount++;
		FadeManager.Instance.LoadLevel("Tutorial",0.3f);
	}
	
}
