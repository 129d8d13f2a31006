/*
 * Drives one fighter in a two-player match. The button handlers start attack or dodge coroutines,
 * a trigger hit tips the body by an amount scaled by VSEnemyHand.atkPower, and Update keeps
 * rolling a tilted body back upright until it passes a per-character tilt limit. Crossing that
 * limit starts Lose, which raises VSMain.player2Point, and PlayerFall, which plays the collapse.
 * The doing and damaging flags are shared by these coroutines and block new input while an action
 * or a hit reaction runs. Start must set the sprites and timing values from
 * PlayerSelect.selectedP1Num before any of this reads them.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Advertisements;

public class VSPlayerHand : MonoBehaviour
{
	public GameObject MainObject;

	public GameObject player;
	public GameObject foot;
	public GameObject body;
	public GameObject zyouwan;
	public GameObject zenwan;
	public GameObject counterText;
	public GameObject p2WinnerText;
	public GameObject[] p2WinIcon;

	public Sprite winIcon;

	public GameObject pauseBtn;

	/// <summary>
	/// True from an accepted button press until the Attack or Avoid coroutine finishes; while it is
	/// set, both buttons are ignored.
	/// </summary>
	private bool doing = false;
    /// <summary>
    /// True from a trigger hit until HandsColliderNormal starts returning the arms, so input is
    /// also ignored while a hit plays out.
    /// </summary>
    private bool damaging = false;
    /// <summary>
    /// Static, so one value is shared by all instances and survives scene reloads; it is true only
    /// during the arm swing of Attack.
    /// </summary>
    public static bool attacking = false;
    /// <summary>
    /// While open, a hit that lands as VSEnemyHand.attacking is true uses weakCollider instead of
    /// normalCollider.
    /// </summary>
    private bool counter = false;

	/// <summary>
	/// Degrees applied per frame, not per second, while Update rolls the body back upright.
	/// </summary>
	private float rightRotateSpeed = 0.2f;
	private float leftRotateSpeed = 0.1f;
	/// <summary>
	/// Tilt limits in degrees on the body's local z angle. By default a lean past 35 loses on one
	/// side, and an angle below 325 loses on the other.
	/// </summary>
	private int rightRotate = 325;
	private int leftRotate = 35;
	/// <summary>
	/// Degrees of tilt a hit adds per unit of VSEnemyHand.atkPower.
	/// </summary>
	private float normalCollider = 10f;
	private float weakCollider = 25f;
	/// <summary>
	/// Degrees the body leans back when an attack starts.
	/// </summary>
	private int atkBody = 20;
	private float atk1 = 0.3f;
	private float counterDelay = 0.15f;
	private float atkDelay = 0.15f;
	private float atk2 = 0.2f;
	private float attackGap = 0.3f;
	private float avoid0 = 0.2f;
	private float avoidDelay = 0.4f;
	private float avoid1 = 0.2f;
	private float avoidGap = 0.1f;
	private float colBodySpeed = 0.3f;
	private float colArmSpeed0 = 0.3f;
	private float colArmDelay = 0.3f;
	private float colArmSpeed1 = 0.2f;

	public Sprite[] footImg;
	public Sprite[] bodyImg;
	public Sprite[] zyouwanImg;
	public Sprite[] zenwanImg;
	public Sprite[] handImg;

	/// <summary>
	/// Wind-up before the swing. It has no initializer, so it stays 0 unless PlayerParams sets it.
	/// </summary>
	private float atk0;
	/// <summary>
	/// Static and never reset here, so it keeps counting accepted presses across rounds.
	/// </summary>
	public static int JudgeCountP = 0;

	/// <summary>
	/// Selects both the sprite index and the case in PlayerParams.
	/// </summary>
	private int p1Num;

	// アクションSE
	public AudioClip kara;
	// 衝突SE
	public AudioClip colidSE;
	public AudioClip fall;

	void Start()
	{
		// Applied once here, before any press can start a coroutine that reads these values.
		p1Num = PlayerSelect.selectedP1Num;
		PlayerSprites();
		PlayerParams();
	}

	void Update()
	{
		// プレイヤー死亡
		if(body.transform.localEulerAngles.z > 1)
		{
			// Angles between 1 and 180 mean a lean to one side. Each frame the body is rotated
			// back toward 0, and the round is lost if it is still past leftRotate. With the
			// defaults, 40 becomes 39.9, which is over 35, so Lose starts; 20 keeps creeping back
			// to 0.
			if(body.transform.localEulerAngles.z < 180 && VSMain.startFlag == true)
			{
				body.transform.Rotate(new Vector3(0,0,-leftRotateSpeed));
				if(body.transform.localEulerAngles.z > leftRotate)
				{
					// Lose clears VSMain.startFlag before its first wait, so from the next frame
					// neither branch runs and these coroutines start once.
					StartCoroutine ("Lose" , false);
					StartCoroutine ("PlayerFall", 0);
				}
			}
		}

		if(body.transform.localEulerAngles.z < 359)
		{
			// Mirror case for 180 to 359: rotate toward 360, and lose once the angle drops below
			// rightRotate (325 by default, 35 degrees the other way).
			if(body.transform.localEulerAngles.z > 180 && VSMain.startFlag == true)
			{
				body.transform.Rotate(new Vector3(0,0,rightRotateSpeed));
				if(body.transform.localEulerAngles.z < rightRotate)
				{
					StartCoroutine ("Lose" , false); 
					StartCoroutine ("PlayerFall", 1);
				}
			}
		}

		// あたり判定変化
		if(body.transform.localEulerAngles.z < 340 && body.transform.localEulerAngles.z > 180)
		{
			// When leaning more than 20 degrees to this side, the hit box grows from 0.7 to 0.9
			// high.
			GetComponent<BoxCollider2D>().size = new Vector2(0.65f, 0.9f);
		}
		else
		{
			GetComponent<BoxCollider2D>().size = new Vector2(0.65f, 0.7f);
		}
	}

	// 攻撃ボタンを押した時
	public void PushAtkBtn()
	{
		// Accepted only when no action or hit reaction is running and the round has started.
		if( doing == false && damaging == false && VSMain.startFlag == true)
		{
			doing = true;
			StartCoroutine("Attack");
			JudgeCountP ++;

			GetComponent<AudioSource>().PlayOneShot(kara);

			//体回転
			iTween.RotateTo (body, iTween.Hash ("z" , body.transform.localEulerAngles.z - atkBody + 90 , "EaseType" , "easeInSine" , "time", 0.2f));
		}
	}

	// 攻撃時の動き
	IEnumerator Attack()
	{
		// counter opens at once and stays open through atk0 plus counterDelay. attacking is true
		// from atk0 until atk0 + counterDelay + atkDelay. With the defaults (atk0 0), counter runs
		// 0 to 0.15 s, attacking 0 to 0.3 s, and doing clears at 0.6 s.
		counter = true;
		yield return new WaitForSeconds(atk0);
		attacking = true;
		//腕回転  
		iTween.RotateTo (zyouwan, iTween.Hash ("z", 175 , "time", atk1));
		iTween.RotateTo (zenwan, iTween.Hash ("z", 180 , "time", atk1));
		iTween.RotateTo (gameObject , iTween.Hash ("z", 270 , "time", atk1));
		yield return new WaitForSeconds(counterDelay);
		counter = false;
		yield return new WaitForSeconds(atkDelay);
		attacking = false;
		// 腕戻す
		iTween.RotateTo (zyouwan, iTween.Hash ("z", 105 , "time", atk2));
		iTween.RotateTo (zenwan, iTween.Hash ("z", 250 , "time", atk2));
		iTween.RotateTo (gameObject , iTween.Hash ("z", 270 , "time", atk2));
		// doing clears only after attackGap, so the next press waits for the arms to return.
		yield return new WaitForSeconds(attackGap);
		doing = false;
    }

	// 回避ボタンを押した時
	public void PushAvoidBtn()
	{
		if(doing == false && damaging == false && VSMain.startFlag == true)
		{
			doing = true;
			JudgeCountP ++;

			GetComponent<AudioSource>().PlayOneShot(kara);
			StartCoroutine("Avoid");
		}
    }

	// 回避モーション
	IEnumerator Avoid()
	{
		// With the collider off, no trigger hit registers for avoidDelay seconds.
		GetComponent<BoxCollider2D>().enabled = false;
		iTween.RotateTo (zyouwan, iTween.Hash ("z", 230 , "time", avoid0));
		iTween.RotateTo (zenwan, iTween.Hash ("z", 260 , "time", avoid0));
		iTween.RotateTo (gameObject , iTween.Hash ("z", 290 , "time", avoid0));
		yield return new WaitForSeconds(avoidDelay);
		iTween.RotateTo (zyouwan, iTween.Hash ("z", 105 , "time", avoid1));
		iTween.RotateTo (zenwan, iTween.Hash ("z", 250 , "time", avoid1));
		iTween.RotateTo (gameObject , iTween.Hash ("z", 270 , "time", avoid1));
		// After re-enabling, counter is open for avoidGap. The defaults give 0.4 s of cover, a 0.1
		// s window, and input back at 0.5 s.
		GetComponent<BoxCollider2D>().enabled = true;
		counter = true;
		yield return new WaitForSeconds(avoidGap);
		counter = false;
		doing = false;
    }

	// あたり判定
	void OnTriggerEnter2D(Collider2D collider)
	{
		// Any trigger contact counts as a hit.
		StartCoroutine ("HandsColliderNormal");
		damaging = true;
	}

	IEnumerator HandsColliderNormal()
    {
		GetComponent<AudioSource>().PlayOneShot(colidSE);
		// The push uses the opponent's atkPower. With the defaults and an opponent atkPower of
		// 1.3, a counter hit adds 25 × 1.3 = 32.5 degrees and a normal hit 10 × 1.3 = 13.
		if(counter == true && VSEnemyHand.attacking == true)
		{
			//カウンター修正
			iTween.RotateTo (body, iTween.Hash ("z", body.transform.localEulerAngles.z + weakCollider * VSEnemyHand.atkPower + 90 , "time", colBodySpeed));
			StartCoroutine("CounterTextOn");
		}
		else
		{
			//体修正
			iTween.RotateTo (body, iTween.Hash ("z", body.transform.localEulerAngles.z + normalCollider * VSEnemyHand.atkPower + 90 , "time", colBodySpeed));
		}
		//腕修正  
		iTween.RotateTo (zyouwan, iTween.Hash ("z", 80 , "time", colArmSpeed0));
		iTween.RotateTo (zenwan, iTween.Hash ("z", 260, "time", colArmSpeed0));
		iTween.RotateTo (gameObject, iTween.Hash ("z", 280, "time", colArmSpeed0));
		yield return new WaitForSeconds(colArmDelay);
		// 腕戻す
		iTween.RotateTo (zyouwan, iTween.Hash ("z", 105 , "time", colArmSpeed1));
		iTween.RotateTo (zenwan, iTween.Hash ("z", 250, "time", colArmSpeed1));
		iTween.RotateTo (gameObject, iTween.Hash ("z", 270, "time", colArmSpeed1));
		// damaging clears when the return tween starts, not when it ends.
		damaging = false;
	}

	// カウンターテキスト点滅
	IEnumerator CounterTextOn()
	{
		// Each counter starts its own copy, so the first copy to finish hides the text.
		counterText.SetActive(true);
		yield return new WaitForSeconds(1.0f);
		counterText.SetActive(false);
	}

	public IEnumerator Lose(bool timeUpKey)
	{
		// The pause button is disabled even when the rest is skipped.
		pauseBtn.GetComponent<Button>().enabled = false;

		// startFlag is cleared at once, so a later call with timeUpKey false skips the body.
		// Passing true runs it even after the round has stopped, and also skips the 1.5 s wait.
		if(VSMain.startFlag == true || timeUpKey == true)
		{
			VSMain.startFlag = false;

			// Static on VSMain, so the tally carries across the scene reloads below.
			VSMain.player2Point ++;

			if(timeUpKey == false)
			{
				yield return new WaitForSeconds(1.5f);
			}

			p2WinnerText.SetActive(true);
			
			iTween.ScaleTo(p2WinnerText , iTween.Hash("x" , 1 , "y" , 1 , "time" , 0.5f));

			// The point count picks which of the first three p2WinIcon entries shows winIcon;
			// counts above 3 change no icon.
			if(VSMain.player2Point == 1)
			{
				Image p2Icon1 = p2WinIcon[0].GetComponent<Image>();
				p2Icon1.sprite = winIcon;
			}
			if(VSMain.player2Point == 2)
			{
				Image p2Icon2 = p2WinIcon[1].GetComponent<Image>();
				p2Icon2.sprite = winIcon;
			}
			if(VSMain.player2Point == 3)
			{
				Image p2Icon3 = p2WinIcon[2].GetComponent<Image>();
				p2Icon3.sprite = winIcon;
			}

			yield return new WaitForSeconds(2f);
			// Three points ends the match through VSMain's GetPoint3; any other count reloads
			// VSMode for the next round.
			if(VSMain.player2Point == 3)
			{
				p2WinnerText.SetActive(false);
				MainObject.GetComponent<VSMain> ().StartCoroutine ("GetPoint3" , 2);
			}
			else
			{
				FadeManager.Instance.LoadLevel("VSMode" , 0.2f);
			}
		}
	}

	// プレイヤー死亡演出
	IEnumerator PlayerFall(int dir)
	{
		// Stops further hits during the fall.
		GetComponent<BoxCollider2D>().enabled = false;

		// Orders 5 to 9 stack the foot, body, upper arm, forearm and hand in that order.
		foot.GetComponent<SpriteRenderer>().sortingOrder = 5;
		body.GetComponent<SpriteRenderer>().sortingOrder = 6;
		zyouwan.GetComponent<SpriteRenderer>().sortingOrder = 7;
		zenwan.GetComponent<SpriteRenderer>().sortingOrder = 8;
		GetComponent<SpriteRenderer>().sortingOrder = 9;

		// dir 0 comes from the 1 to 180 lean in Update and dir 1 from the other side; each picks
		// the fall direction.
		if(dir == 0)
		{
			iTween.RotateTo (foot, iTween.Hash ("z", 135 , "time", 0.5f ,"easetype", "easeInQuad"));
			iTween.RotateTo (body, iTween.Hash ("z", 180, "time", 5f));
		}
		else
		{
			iTween.RotateTo (foot, iTween.Hash ("z", -45 , "time", 0.5f ,"easetype", "easeInQuad"));
			iTween.RotateTo (body, iTween.Hash ("z", -80, "time", 5f));
		}

		yield return new WaitForSeconds(0.5f);
		iTween.MoveTo (player, iTween.Hash ("position", new Vector3(8,0,0) , "time", 3.5f,"easetype", "easeOutCirc"));
		GetComponent<AudioSource>().PlayOneShot(fall);
	}

	private void PlayerSprites()
	{
		// p1Num indexes all five arrays, so each must be longer than the highest selectable
		// number.
		foot.GetComponent<SpriteRenderer>().sprite = footImg[p1Num];
		body.GetComponent<SpriteRenderer>().sprite = bodyImg[p1Num];
		zyouwan.GetComponent<SpriteRenderer>().sprite = zyouwanImg[p1Num];
		zenwan.GetComponent<SpriteRenderer>().sprite = zenwanImg[p1Num];
		GetComponent<SpriteRenderer>().sprite = handImg[p1Num];
	}

	public static float atkPower = 1f;

	private void PlayerParams()
	{
		// Each case overwrites the field initializers with one character's values. A number
		// outside 0 to 8 changes nothing, leaving the initializers and the last atkPower.
		switch(p1Num)
		{
			// Character 0 keeps the field initializers, so atk0 stays 0. atkPower is static and
			// is not reset on a scene reload, so it is set back to its default here.
			case 0:
				atkPower = 1f;
				break;

			// 男子生徒A
			case 1:
				//回転方向,速度
				rightRotateSpeed = 0.2f; 
				leftRotateSpeed = 0.1f;
				rightRotate = 330; 
				leftRotate = 30;

				// ダメージ
				atkPower = 1.3f;

				//攻撃時の当たり判定強さ
				normalCollider = 10f; 
				//カウンターのあたり判定強さ
				weakCollider = 25f;
				//攻撃時の体の動き
				atkBody = 15;
				// attacking lasts 0.15 + 0.05 = 0.2 s, and the next press is possible 0.05 + 0.15
				// + 0.05 + 0.35 = 0.6 s after this one.
				atk0 = 0.05f;
				atk1 = 0.4f; 
				//カウンター判定時間
				counterDelay = 0.15f; 
				atkDelay = 0.05f;
				atk2 = 0.25f; 
				attackGap = 0.35f;

				//回避の速度
				avoid0 = 0.2f;
				avoidDelay = 0.4f;
				avoid1 = 0.3f;
				avoidGap = 0.2f;

				//相手攻撃時に当たった時の腕の動き
				colBodySpeed = 0.5f;
				colArmSpeed0 = 0.5f;
				colArmDelay = 0.5f;
				colArmSpeed1 = 0.4f;
				break;

			// 女子生徒A
			case 2:
				//回転方向,速度
				rightRotateSpeed = 0.2f; 
				leftRotateSpeed = 0.1f;
				rightRotate = 330; 
				leftRotate = 30;

				// ダメージ
				atkPower = 0.85f;

				//攻撃時の当たり判定強さ
				normalCollider = 10f; 
				//カウンターのあたり判定強さ
				weakCollider = 25f;
				//攻撃時の体の動き
				atkBody = 15;
				atk0 = 0f;
				atk1 = 0.15f; 
				//カウンター判定時間
				counterDelay = 0.15f; 
				atkDelay = 0.05f;
				atk2 = 0.2f; 
				attackGap = 0.2f;

				//回避の速度
				avoid0 = 0.1f;
				avoidDelay = 0.4f;
				avoid1 = 0.1f;
				// Gives the shortest counter window after a dodge; input returns 0.4 + 0.065 =
				// 0.465 s after the press.
				avoidGap = 0.065f;

				//相手攻撃時に当たった時の腕の動き
				colBodySpeed = 0.25f;
				colArmSpeed0 = 0.25f;
				colArmDelay = 0.25f;
				colArmSpeed1 = 0.2f;
				break;

			// 男子生徒B
			case 3:
				//回転方向,速度
				rightRotateSpeed = 0.2f; 
				leftRotateSpeed = 0.1f;
				rightRotate = 320; 
				leftRotate = 40;

				// ダメージ
				atkPower = 0.85f;

				//攻撃時の当たり判定強さ
				normalCollider = 10f; 
				//カウンターのあたり判定強さ
				weakCollider = 25f;
				//攻撃時の体の動き
				atkBody = 17;
				atk0 = 0.05f;
				atk1 = 0.5f; 
				//カウンター判定時間
				counterDelay = 0.15f; 
				atkDelay = 0.05f;
				atk2 = 0.3f; 
				attackGap = 0.4f;

				//回避の速度
				avoid0 = 0.2f;
				avoidDelay = 0.4f;
				avoid1 = 0.2f;
				avoidGap = 0.15f;

				//相手攻撃時に当たった時の腕の動き
				colBodySpeed = 0.5f;
				colArmSpeed0 = 0.5f;
				colArmDelay = 0.5f;
				colArmSpeed1 = 0.4f;
				break;

			// 女子生徒B
			case 4:
				//回転方向,速度
				rightRotateSpeed = 0.2f; 
				leftRotateSpeed = 0.1f;
				rightRotate = 330; 
				leftRotate = 30;

				// ダメージ
				atkPower = 1.15f;

				//攻撃時の当たり判定強さ
				normalCollider = 11.5f; 
				//カウンターのあたり判定強さ
				weakCollider = 28.75f;
				//攻撃時の体の動き
				atkBody = 20;
				// The swing starts at once, and attacking lasts 0.15 + 0.1 = 0.25 s.
				atk0 = 0f;
				atk1 = 0.2f; 
				//カウンター判定時間
				counterDelay = 0.15f; 
				atkDelay = 0.1f;
				atk2 = 0.2f; 
				attackGap = 0.25f;

				//回避の速度
				avoid0 = 0.2f;
				avoidDelay = 0.4f;
				avoid1 = 0.2f;
				avoidGap = 0.08f;

				//相手攻撃時に当たった時の腕の動き
				colBodySpeed = 0.27f;
				colArmSpeed0 = 0.27f;
				colArmDelay = 0.27f;
				colArmSpeed1 = 0.2f;
				break;

			// 金髪男子
			case 5:
				//回転方向,速度
				rightRotateSpeed = 0.2f; 
				leftRotateSpeed = 0.1f;
				rightRotate = 322; 
				leftRotate = 38;

				// ダメージ
				atkPower = 1.15f;

				//攻撃時の当たり判定強さ
				normalCollider = 10f; 
				//カウンターのあたり判定強さ
				weakCollider = 25f;
				//攻撃時の体の動き
				atkBody = 20;
				atk0 = 0.07f;
				atk1 = 0.5f; 
				//カウンター判定時間
				counterDelay = 0.15f; 
				atkDelay = 0.05f;
				atk2 = 0.3f; 
				attackGap = 0.4f;

				//回避の速度
				avoid0 = 0.2f;
				avoidDelay = 0.4f;
				avoid1 = 0.3f;
				avoidGap = 0.2f;

				//相手攻撃時に当たった時の腕の動き
				colBodySpeed = 0.5f;
				colArmSpeed0 = 0.5f;
				colArmDelay = 0.5f;
				colArmSpeed1 = 0.4f;
				break;

			// 金髪女子
			case 6:
				//回転方向,速度
				rightRotateSpeed = 0.2f; 
				leftRotateSpeed = 0.1f;
				rightRotate = 322; 
				leftRotate = 38;

				// ダメージ
				atkPower = 0.75f;

				//攻撃時の当たり判定強さ
				normalCollider = 10f; 
				//カウンターのあたり判定強さ
				weakCollider = 25f;
				//攻撃時の体の動き
				atkBody = 17;
				atk0 = 0f;
				atk1 = 0.2f; 
				//カウンター判定時間
				counterDelay = 0.15f; 
				atkDelay = 0.1f;
				atk2 = 0.2f; 
				attackGap = 0.25f;

				//回避の速度
				avoid0 = 0.2f;
				avoidDelay = 0.4f;
				avoid1 = 0.2f;
				avoidGap = 0.08f;

				//相手攻撃時に当たった時の腕の動き
				colBodySpeed = 0.27f;
				colArmSpeed0 = 0.27f;
				colArmDelay = 0.27f;
				colArmSpeed1 = 0.2f;
				break;

			// メガネ男子
			case 7:
				//回転方向,速度
				rightRotateSpeed = 0.2f; 
				leftRotateSpeed = 0.1f;
				rightRotate = 320; 
				leftRotate = 40;

				// ダメージ
				atkPower = 1.2f;

				//攻撃時の当たり判定強さ
				normalCollider = 10f; 
				//カウンターのあたり判定強さ
				weakCollider = 25f;
				//攻撃時の体の動き
				atkBody = 17;
				atk0 = 0f;
				atk1 = 0.15f; 
				//カウンター判定時間
				counterDelay = 0.13f; 
				atkDelay = 0.07f;
				atk2 = 0.2f; 
				attackGap = 0.2f;

				//回避の速度
				avoid0 = 0.1f;
				avoidDelay = 0.4f;
				avoid1 = 0.1f;
				avoidGap = 0.07f;

				//相手攻撃時に当たった時の腕の動き
				colBodySpeed = 0.25f;
				colArmSpeed0 = 0.25f;
				colArmDelay = 0.25f;
				colArmSpeed1 = 0.2f;
				break;

			// サングラス男子
			case 8:
				//回転方向,速度
				rightRotateSpeed = 0.25f; 
				leftRotateSpeed = 0.3f;
				rightRotate = 315; 
				leftRotate = 45;

				// ダメージ
				atkPower = 1.5f;

				//攻撃時の当たり判定強さ
				normalCollider = 7f; 
				//カウンターのあたり判定強さ
				weakCollider = 20f;
				//攻撃時の体の動き
				atkBody = 17;
				// The longest wind-up: attacking starts 0.3 s after the press and lasts 0.35 s,
				// and counter stays open for the first 0.45 s.
				atk0 = 0.3f;
				atk1 = 0.2f; 
				//カウンター判定時間
				counterDelay = 0.15f; 
				atkDelay = 0.2f;
				atk2 = 0.2f; 
				attackGap = 0.3f;

				//回避の速度
				avoid0 = 0.2f;
				avoidDelay = 0.4f;
				avoid1 = 0.3f;
				avoidGap = 0.1f;

				//相手攻撃時に当たった時の腕の動き
				colBodySpeed = 0.5f;
				colArmSpeed0 = 0.5f;
				colArmDelay = 0.5f;
				colArmSpeed1 = 0.4f;
				break;
		}
	}
}
