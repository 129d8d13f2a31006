/*
 * Drives the player's arm in the tutorial: the attack and dodge buttons start iTween swings of
 * zyouwan, zenwan and this hand. These swings are gated by the doing and damaging flags and by
 * Tutorial.StartFlag. Each accepted press also drives the opponent for the current stage: a dodge
 * makes TutoEnemyHand attack, and an attack in stage 3/3 makes it lower its arm. Hits received
 * through OnTriggerEnter2D lean the body by amounts scaled by TutoEnemyHand.atkPower, with more
 * lean when this hand's counter flag meets the opponent's static attacking flag.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TutoPlayerHand : MonoBehaviour {

	public GameObject player;

	public GameObject foot;
	public GameObject body;
	public GameObject zyouwan;
	public GameObject zenwan;

	public GameObject enemyhand;
	
	public GameObject counterText;
	
	bool doing;
	bool damaging;
	/// <summary>
	/// TutoEnemyHand reads this to decide whether a hit on it counts as a counter.
	/// </summary>
	public static bool attacking;
	bool counter;
	
	public GameObject AtkTapIcon;
	public GameObject DogTapIcon;
	
	//決まり文字
	
	private float rightRotateSpeed = 0.2f;
	private float leftRotateSpeed = 0.1f;
	private int rightRotate = 325;
	private int leftRotate = 35;
	private float normalCollider = 10;
	/// <summary>
	/// Scaled by the opponent's atkPower of 1.3, a normal hit leans this body 13 degrees and a
	/// counter hit 32.5.
	/// </summary>
	private float weakCollider = 25;
	private int atkBody = 20;
	
	private float atk0;
	private float atk1 = 0.3f;
	private float counterDelay = 0.15f;
	private float atkDelay = 0.15f;
	private float atk2 = 0.2f;	
	private float attackGap = 0.3f;	
	
	private float avoid0 = 0.2f;
	private float avoidDelay = 0.5f;
	private float avoid1 = 0.2f;
	private float avoidGap;
	
	private float colBodySpeed = 0.3f;
	private float colArmSpeed0 = 0.3f;
	private float colArmDelay = 0.3f;
	private float colArmSpeed1 = 0.2f;
	
	public AudioClip kara;
	public AudioClip colidSE;
	public AudioClip fall;
	
	/// <summary>
	/// TutoEnemyHand uses this as a multiplier: 10 × 1.5 = 15 degrees per normal hit on the
	/// opponent and 17 × 1.5 = 25.5 per counter hit.
	/// </summary>
	public static float atkPower = 1.5f;
	
	public static int JudgeCountP;
	//決まり文字ここまで

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	//攻撃ボタンが押されたとき
	public void PushAtkBtn () {
	
		// A press is ignored while a move is playing or a hit is being absorbed, and also once a
		// fall has cleared StartFlag.
		if (!doing && !damaging) {
			if (Tutorial.StartFlag) {
				doing = true;
				StartCoroutine ("Attack");
				
				JudgeCountP++;
				GetComponent<AudioSource>().PlayOneShot(kara);
				// Subtracts atkBody where TutoEnemyHand adds its own; every angle in this class is
				// the mirror of the opponent's.
				iTween.RotateTo (body, iTween.Hash ("z", body.transform.localEulerAngles.z - atkBody, "time", 0.3f));
				
				if (Application.systemLanguage == SystemLanguage.Japanese) {
				AtkTapIcon.GetComponent<Text>().text = "もう一度タップ！";
				} else {
				AtkTapIcon.GetComponent<Text>().text = "Tap again!";
				}
				// Stage 3/3: each attack makes the opponent lower its arm, which opens its counter
				// window while this swing is under way.
				if (Tutorial.TutoCount == 2) {
					enemyhand.GetComponent<TutoEnemyHand>().ArmDown();
				}
			}
		}
	}
	
	//攻撃だぁ
	IEnumerator Attack () {
		// counter holds for the first counterDelay (0.15 s); attacking holds for 0.3 s, starting
		// after atk0, which defaults to 0.
		counter = true;
		yield return new WaitForSeconds (atk0);
		attacking = true;
		
		iTween.RotateTo (zyouwan, iTween.Hash ("z",  85, "time",  atk1));
		iTween.RotateTo (zenwan, iTween.Hash ("z",  90, "time", atk1));
		iTween.RotateTo (gameObject, iTween.Hash ("z",  180, "time",  atk1));
		
		yield return new WaitForSeconds (counterDelay);
		counter = false;
		yield return new WaitForSeconds (atkDelay);
		attacking = false;
		
		iTween.RotateTo (zyouwan, iTween.Hash ("z", 15, "time", atk2));
		iTween.RotateTo (zenwan, iTween.Hash ("z", 160, "time", atk2));
		iTween.RotateTo (gameObject, iTween.Hash ("z", 180, "time", atk2));
		
		yield return new WaitForSeconds (attackGap);
		doing = false;
		
	}
	
	//回避ボタンぽち
	public void PushAvoidBtn () {
		
		if (!doing && !damaging) {
			if (Tutorial.StartFlag) {
				doing = true;
				
				JudgeCountP++;
				GetComponent<AudioSource>().PlayOneShot(kara);
				StartCoroutine ("Avoid");
				
				// In stage 2/3 the dodge itself starts the opponent's attack, so that swing
				// arrives while Avoid has this collider turned off.
				enemyhand.GetComponent<TutoEnemyHand>().PushAtkBtn();
				
				if (Application.systemLanguage == SystemLanguage.Japanese) {
				DogTapIcon.GetComponent<Text>().text = "もう一度タップ！";
				} else {
				DogTapIcon.GetComponent<Text>().text = "Tap again!";
				}
			}
		}
	}
	
	//回避をせねば
	IEnumerator Avoid () {
		
		// Off for avoidDelay (0.5 s), longer than the opponent's 0.3 s attacking phase begun in
		// the same call.
		GetComponent<BoxCollider2D>().enabled = false;
		
		iTween.RotateTo (zyouwan, iTween.Hash ("z", 140, "time", avoid0));
		iTween.RotateTo (zenwan, iTween.Hash ("z", 170, "time", avoid0));
		iTween.RotateTo (gameObject, iTween.Hash ("z", 200, "time", avoid0));
		
		yield return new WaitForSeconds (avoidDelay);
		
		iTween.RotateTo (zyouwan, iTween.Hash ("z", 15, "time", avoid1));
		iTween.RotateTo (zenwan, iTween.Hash ("z", 160, "time", avoid1));
		iTween.RotateTo (gameObject, iTween.Hash ("z", 180, "time",  avoid1));
		
		GetComponent<BoxCollider2D>().enabled = true;
		
		counter = true;
		
		// avoidGap has no initializer and is 0, so the counter window closes on the next frame.
		yield return new WaitForSeconds (avoidGap);
		
		counter = false;
		doing = false;
		
	}
	
	
	//コライダーだ
	void OnTriggerEnter2D (Collider2D collider) {
		
		// damaging is set after the coroutine's first yield and cleared after colArmDelay, so
		// input stays blocked for about 0.3 s.
		StartCoroutine ("HandsColliderNormal");
		damaging = true;
		
	}
	
	IEnumerator HandsColliderNormal () {
		
		GetComponent<AudioSource>().PlayOneShot(colidSE);
		
		// Counter hit when this hand is inside its counter window while the opponent's attacking
		// flag is set.
		if (counter && TutoEnemyHand.attacking) {
			iTween.RotateTo (body, iTween.Hash ("z",  body.transform.localEulerAngles.z + weakCollider * TutoEnemyHand.atkPower, "time", colBodySpeed));
			StartCoroutine ("CounterTextOn");
		} else {
			iTween.RotateTo (body, iTween.Hash ("z",  body.transform.localEulerAngles.z + normalCollider * TutoEnemyHand.atkPower, "time", colBodySpeed));
		}
				
		iTween.RotateTo (zyouwan, iTween.Hash ("z",  -10, "time", colArmSpeed0));
		iTween.RotateTo (zenwan, iTween.Hash ("z",  170, "time", colArmSpeed0));
		iTween.RotateTo (gameObject, iTween.Hash ("z", 190, "time", colArmSpeed0));
		
		yield return new WaitForSeconds (colArmDelay);
		
		iTween.RotateTo (zyouwan, iTween.Hash ("z", 15, "time", colArmSpeed1));
		iTween.RotateTo (zenwan, iTween.Hash ("z", 160 , "time", colArmSpeed1));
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
		
		
		// Same fall sequence as TutoEnemyHand.PlayerFall, but it neither advances TutoCount nor
		// loads a scene.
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
	}
	
}
