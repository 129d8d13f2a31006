/*
 * Drives the player's fighter from the chosen character's settings. Start picks sprites and timing
 * values by PlayerSelect.selectedPlayer. Update pulls the body's z tilt back toward upright each
 * frame and declares a loss once the tilt passes leftRotate or rightRotate. The attack and avoid
 * buttons run timed coroutines that tween body, zyouwan, zenwan and this hand with iTween. doing
 * and damaging lock out new input while an action or hit reaction plays, and counter together with
 * EnemyHand.attacking decides how far a hit pushes the body. A loss adds to Main.player2Point,
 * then either hands off to Main at two points or reloads the Main scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerHand : MonoBehaviour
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
    /// True from an attack or avoid press until that coroutine finishes; while set, both buttons
    /// are ignored.
    /// </summary>
    bool doing = false;
    /// <summary>
    /// True from a trigger contact until HandsColliderNormal restores the arm; it also blocks both
    /// buttons.
    /// </summary>
    bool damaging = false;
    /// <summary>
    /// Static, so other classes can read it as PlayerHand.attacking; true only during the strike
    /// phase of Attack.
    /// </summary>
    public static bool attacking = false;
    /// <summary>
    /// Opened at the start of Attack and briefly after Avoid. A hit taken while it is set and the
    /// enemy is attacking uses weakCollider instead of normalCollider.
    /// </summary>
    bool counter = false;
    public GameObject aud;
    int playerNum;
    public Sprite[] footImg;
    public Sprite[] bodyImg;
    public Sprite[] zyouwanImg;
    public Sprite[] zenwanImg;
    public Sprite[] handImg;

    //調整用
    public static float atkPower = 1.0f;
    /// <summary>
    /// Degrees per frame the body turns back toward upright. The turn is applied per frame, not per
    /// second.
    /// </summary>
    float rightRotateSpeed = 0.2f;
    float leftRotateSpeed = 0.1f;
    /// <summary>
    /// Loss thresholds on the body's localEulerAngles.z. The defaults 325 and 35 allow a 35° lean
    /// to either side.
    /// </summary>
    int rightRotate = 325;
    int leftRotate = 35;
    /// <summary>
    /// Degrees added to the body's z on a hit, multiplied by EnemyHand.atkPower.
    /// </summary>
    float normalCollider = 10f;
    float weakCollider = 25f;
    /// <summary>
    /// Degrees the body leans back, z minus atkBody, when an attack starts.
    /// </summary>
    int atkBody = 20;
    /// <summary>
    /// No initializer, so it stays 0 unless PlayerParams sets it.
    /// </summary>
    float atk0;
    float atk1 = 0.3f;
    float counterDelay = 0.15f;
    float atkDelay = 0.15f;
    float atk2 = 0.2f;
    float attackGap = 0.3f;
    float avoid0 = 0.2f;
    float avoidDelay = 0.4f;
    float avoid1 = 0.2f;
    float avoidGap = 0.1f;
    float colBodySpeed = 0.3f;
    float colArmSpeed0 = 0.3f;
    float colArmDelay = 0.3f;
    float colArmSpeed1 = 0.2f;
    /// <summary>
    /// Static count of attack and avoid presses; nothing here resets it.
    /// </summary>
    public static int JudgeCountP = 0;

    public AudioClip kara;
    public AudioClip colidSE;
    public AudioClip fall;

    void Start()
    {
        // The aud object stays active only on stage 7.
        if(Main.stageCount != 7)
        {
            aud.SetActive(false);
        }
        PlayerSprites();
        PlayerParams();
    }

    private void Update()
    {
        // A z between 1 and 180 is a lean to the positive side. It is turned back by
        // leftRotateSpeed each frame, and a lean beyond leftRotate loses with a fall in direction
        // 0.
        if (body.transform.localEulerAngles.z > 1)
        {
            if (body.transform.localEulerAngles.z < 180)
            {
                if (Main.startFlag == true)
                {
                    body.transform.Rotate(new Vector3(0, 0, -leftRotateSpeed));

                    if (body.transform.localEulerAngles.z > leftRotate)
                    {
                        // Lose clears Main.startFlag before its first yield, so this check fails
                        // from the next frame on and the loss fires once.
                        StartCoroutine("Lose", false);
                        StartCoroutine("PlayerFall", 0);
                    }
                }
            }
        }
        // A z between 180 and 359 is a lean to the negative side. It is turned toward 360 by
        // rightRotateSpeed, and dropping below rightRotate, e.g. 320 against the default 325,
        // loses with a fall in direction 1.
        if (body.transform.localEulerAngles.z < 359)
        {
            if (body.transform.localEulerAngles.z > 180)
            {
                if (Main.startFlag == true)
                {
                    body.transform.Rotate(new Vector3(0, 0, rightRotateSpeed));

                    if (body.transform.localEulerAngles.z < rightRotate)
                    {
                        StartCoroutine("Lose", false);
                        StartCoroutine("PlayerFall", 1);
                    }
                }
            }
        }
        // When the body leans more than 20° to the negative side (z between 180 and 340) the
        // collider is made taller, 0.9, otherwise 0.7.
        if(body.transform.localEulerAngles.z < 340)
        {
            if (body.transform.localEulerAngles.z > 180)
            {
                GetComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.9f);
            }
            else
            {
                GetComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.7f);
            }
        }
        else
        {
            GetComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.7f);
        }
    }
    public void PushAtkBtn()
    {
        if (doing == false && damaging == false)
        {
            if (Main.startFlag == true)
            {
                doing = true;
                // Each press, attack or avoid, subtracts Main.teqDecline from Main.teqScore.
                Main.teqScore-=Main.teqDecline;
                StartCoroutine("Attack");
                JudgeCountP++;
                GetComponent<AudioSource>().PlayOneShot(kara);
                // Leans the body back by atkBody over 0.2s; from upright with the default 20 the
                // target z is -20, i.e. 340.
                iTween.RotateTo(body, iTween.Hash("z", body.transform.localEulerAngles.z - atkBody, "EaseType", "easeInSine", "time", 0.2f));
            }
        }
    }

    /// <summary>
    /// Timeline with the default values: counter is open from 0 to 0.15s and attacking from 0 to
    /// 0.30s. The arm then returns, and doing clears at 0.60s. Each phase uses the current
    /// character's timing fields.
    /// </summary>
    IEnumerator Attack()
    {
        counter = true;
        yield return new WaitForSeconds(atk0);
        attacking = true;
        iTween.RotateTo(zyouwan, iTween.Hash("z", 85, "time", atk1));
        iTween.RotateTo(zenwan, iTween.Hash("z", 90, "time", atk1));
        iTween.RotateTo(this.gameObject, iTween.Hash("z", 180, "time", atk1));
        yield return new WaitForSeconds(counterDelay);
        counter = false;
        yield return new WaitForSeconds(atkDelay);
        attacking = false;
        iTween.RotateTo(zyouwan, iTween.Hash("z", 15, "time", atk2));
        iTween.RotateTo(zenwan, iTween.Hash("z", 160, "time", atk2));
        iTween.RotateTo(this.gameObject, iTween.Hash("z", 180, "time", atk2));
        yield return new WaitForSeconds(attackGap);
        doing = false;
    }

    public void PushAvoidBtn()
    {
        if (doing == false && damaging == false)
        {
            if (Main.startFlag == true)
            {
                doing = true;
                JudgeCountP++;
                Main.teqScore-=Main.teqDecline;
                GetComponent<AudioSource>().PlayOneShot(kara);
                StartCoroutine("Avoid");
            }
        }
    }

    /// <summary>
    /// The collider is off for avoidDelay, so no trigger hit can land during the dodge. After it
    /// comes back, counter stays open for avoidGap. With the defaults, input unlocks after 0.5s.
    /// </summary>
    IEnumerator Avoid()
    {
        GetComponent<BoxCollider2D>().enabled = false;
        iTween.RotateTo(zyouwan, iTween.Hash("z", 140, "time", avoid0));
        iTween.RotateTo(zenwan, iTween.Hash("z", 170, "time", avoid0));
        iTween.RotateTo(this.gameObject, iTween.Hash("z", 200, "time", avoid0));
        yield return new WaitForSeconds(avoidDelay);
        iTween.RotateTo(zyouwan, iTween.Hash("z", 15, "time", avoid1));
        iTween.RotateTo(zenwan, iTween.Hash("z", 160, "time", avoid1));
        iTween.RotateTo(this.gameObject, iTween.Hash("z", 180, "time", avoid1));
        GetComponent<BoxCollider2D>().enabled = true;
        counter = true;
        yield return new WaitForSeconds(avoidGap);
        counter = false;
        doing = false;
    }
    /// <summary>
    /// Any trigger contact starts the hit reaction, whatever the other collider is, and locks input
    /// through damaging.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collider)
    {
        StartCoroutine("HandsColliderNormal");
        damaging = true;
    }

    IEnumerator HandsColliderNormal()
    {
        GetComponent<AudioSource>().PlayOneShot(colidSE);
        // Example at EnemyHand.atkPower 1.0 from upright: a counter hit adds 25° and a normal hit
        // 10°. Both are under the default 35° limit, so Update tilts the body back.
        if (counter == true && EnemyHand.attacking == true)
        {
            iTween.RotateTo(body, iTween.Hash("z", body.transform.localEulerAngles.z + weakCollider * EnemyHand.atkPower, "time", colBodySpeed));
            StartCoroutine("CounterTextOn");
        }
        else
        {
            iTween.RotateTo(body, iTween.Hash("z", body.transform.localEulerAngles.z + normalCollider * EnemyHand.atkPower, "time", colBodySpeed));
        }
        iTween.RotateTo(zyouwan, iTween.Hash("z", -10, "time", colArmSpeed0));
        iTween.RotateTo(zenwan, iTween.Hash("z", 170, "time", colArmSpeed0));
        iTween.RotateTo(this.gameObject, iTween.Hash("z", 190, "time", colArmSpeed0));

        yield return new WaitForSeconds(colArmDelay);

        iTween.RotateTo(zyouwan, iTween.Hash("z", 15, "time", colArmSpeed1));
        iTween.RotateTo(zenwan, iTween.Hash("z", 160, "time", colArmSpeed1));
        iTween.RotateTo(this.gameObject, iTween.Hash("z", 180, "time", colArmSpeed1));

        // Cleared right after colArmDelay; the final arm tween may still be running when input
        // unlocks.
        damaging = false;
    }

    IEnumerator CounterTextOn()
    {
        counterText.SetActive(true);
        yield return new WaitForSeconds(1f);
        counterText.SetActive(false);
    }

    /// <summary>
    /// The pause button is disabled even if the round has already ended. A time-up call proceeds
    /// without a running round and skips the 1.5s wait that lets the fall play.
    /// </summary>
    public IEnumerator Lose(bool timeUpKey)
    {
        pauseBtn.GetComponent<Button>().enabled = false;
        if (Main.startFlag == true||timeUpKey==true)
        {
            Main.startFlag = false;
            // Main.player2Point is static, so it survives the scene reload below. Example: the
            // first loss sets it to 1, marks icon 0 and reloads; the second sets it to 2, marks
            // icon 1 and calls GetPoint2.
            Main.player2Point++;
            if(timeUpKey==false){
                yield return new WaitForSeconds(1.5f);
            }
            p2WinnerText.SetActive(true);
            iTween.ScaleTo(p2WinnerText, iTween.Hash("x", 1, "y", 1, "time", 0.5f));
            if (Main.player2Point == 1)
            {
                Image winIconImg = p2WinIcon[0].GetComponent<Image>();
                winIconImg.sprite = winIcon;
            }
            if (Main.player2Point == 2)
            {
                Image winIconImg = p2WinIcon[1].GetComponent<Image>();
                winIconImg.sprite = winIcon;
            }
            yield return new WaitForSeconds(2f);
            if (Main.player2Point == 2)
            {
                p2WinnerText.SetActive(false);
                MainObject.GetComponent<Main>().StartCoroutine("GetPoint2",2);
            }
            else{
                //シーン遷移前に広告アイコンのprefabを削除する
                GameObject.Find("InsteManager").GetComponent<InsteManager>().InsteDestroy();

                FadeManager.Instance.LoadLevel("Main", 0.2f);
            }
        }
    }

    IEnumerator PlayerFall(int dir)
    {
        GetComponent<BoxCollider2D>().enabled = false;
        // Raises the sorting orders in the order foot 5, body 6, zyouwan 7, zenwan 8 and hand 9,
        // so the falling parts keep their layering.
        foot.GetComponent<SpriteRenderer>().sortingOrder = 5;
        body.GetComponent<SpriteRenderer>().sortingOrder = 6;
        zyouwan.GetComponent<SpriteRenderer>().sortingOrder = 7;
        zenwan.GetComponent<SpriteRenderer>().sortingOrder = 8;
        GetComponent<SpriteRenderer>().sortingOrder = 9;
        // Direction 0 follows a lean past leftRotate and tips the foot and body to positive z.
        // Direction 1 tips them to negative z.
        if (dir == 0)
        {
            iTween.RotateTo(foot, iTween.Hash("z", 45, "time", 0.5f, "easetype", "easeInQuad"));
            iTween.RotateTo(body, iTween.Hash("z", 90, "time", 5f));
        }
        else
        {
            iTween.RotateTo(foot, iTween.Hash("z", -45, "time", 0.5f, "easetype", "easeInQuad"));
            iTween.RotateTo(body, iTween.Hash("z", -80, "time", 5f));
        }
        yield return new WaitForSeconds(0.5f);
        // Waits 0.5s for the foot tween, then drops the whole player to y -10 over 3.5s.
        iTween.MoveTo(player, iTween.Hash("position", new Vector3(0, -10f, 0f), "time", 3.5f, "easetype", "easeOutCirc"));
        GetComponent<AudioSource>().PlayOneShot(fall);
    }
    /// <summary>
    /// Every sprite array is indexed by the selected character, so each needs an entry at that
    /// index.
    /// </summary>
    void PlayerSprites()
    {
        foot.GetComponent<SpriteRenderer>().sprite = footImg[PlayerSelect.selectedPlayer];
        body.GetComponent<SpriteRenderer>().sprite = bodyImg[PlayerSelect.selectedPlayer];
        zyouwan.GetComponent<SpriteRenderer>().sprite = zyouwanImg[PlayerSelect.selectedPlayer];
        zenwan.GetComponent<SpriteRenderer>().sprite = zenwanImg[PlayerSelect.selectedPlayer];
        GetComponent<SpriteRenderer>().sprite = handImg[PlayerSelect.selectedPlayer];
    }
    /// <summary>
    /// Cases 0 to 8 cover the characters. Case 0 keeps the field initializers and only resets the
    /// static atkPower. Any other index changes nothing, so atkPower keeps whatever value it last
    /// had.
    /// </summary>
    void PlayerParams()
    {
        switch (PlayerSelect.selectedPlayer)
        {
            case 0:
                atkPower = 1.0f;
                break;
            case 1:
                rightRotateSpeed = 0.2f;
                leftRotateSpeed = 0.1f;
                // Thresholds mirror each other around upright, e.g. 330 and 30 give a 30°
                // tolerance on each side.
                rightRotate = 330;
                leftRotate = 30;
                atkPower = 1.3f;
                normalCollider = 10f;
                weakCollider = 25f;
                atkBody = 15;
                atk0 = 0.050f;
                atk1 = 0.400f;
                counterDelay = 0.150f;
                atkDelay = 0.050f;
                atk2 = 0.250f;
                attackGap = 0.350f;
                avoid0 = 0.200f;
                avoidDelay = 0.400f;
                avoid1 = 0.300f;
                avoidGap = 0.200f;
                colBodySpeed = 0.500f;
                colArmSpeed0 = 0.500f;
                colArmDelay = 0.500f;
                colArmSpeed1 = 0.400f;
                break;
            case 2:
                rightRotateSpeed = 0.2f;
                leftRotateSpeed = 0.1f;
                rightRotate = 330;
                leftRotate = 30;
                atkPower = 0.85f;
                normalCollider = 10f;
                weakCollider = 25f;
                atkBody = 15;
                atk0 = 0.000f;
                atk1 = 0.150f;
                counterDelay = 0.150f;
                atkDelay = 0.050f;
                atk2 = 0.200f;
                attackGap = 0.200f;
                avoid0 = 0.100f;
                avoidDelay = 0.400f;
                avoid1 = 0.100f;
                avoidGap = 0.065f;
                colBodySpeed = 0.25f;
                colArmSpeed0 = 0.25f;
                colArmDelay = 0.25f;
                colArmSpeed1 = 0.20f;
                break;
            case 3:
                rightRotateSpeed = 0.2f;
                leftRotateSpeed = 0.1f;
                rightRotate = 320;
                leftRotate = 40;
                atkPower = 0.85f;
                normalCollider = 10f;
                weakCollider = 25f;
                atkBody = 17;
                atk0 = 0.050f;
                atk1 = 0.500f;
                counterDelay = 0.150f;
                atkDelay = 0.050f;
                atk2 = 0.300f;
                attackGap = 0.400f;
                avoid0 = 0.200f;
                avoidDelay = 0.400f;
                avoid1 = 0.200f;
                avoidGap = 0.150f;
                colBodySpeed = 0.500f;
                colArmSpeed0 = 0.500f;
                colArmDelay = 0.500f;
                colArmSpeed1 = 0.400f;
                break;
            case 4:
                rightRotateSpeed = 0.2f;
                leftRotateSpeed = 0.1f;
                rightRotate = 330;
                leftRotate = 30;
                atkPower = 1.15f;
                // This character takes larger hits: 11.5° normal and 28.75° on a counter, both
                // before scaling by EnemyHand.atkPower.
                normalCollider = 11.5f;
                weakCollider = 28.75f;
                atkBody = 20;
                atk0 = 0.000f;
                atk1 = 0.2f;
                counterDelay = 0.150f;
                atkDelay = 0.100f;
                atk2 = 0.200f;
                attackGap = 0.250f;
                avoid0 = 0.200f;
                avoidDelay = 0.400f;
                avoid1 = 0.200f;
                avoidGap = 0.080f;
                colBodySpeed = 0.270f;
                colArmSpeed0 = 0.270f;
                colArmDelay = 0.270f;
                colArmSpeed1 = 0.200f;
                break;
            case 5:
                rightRotateSpeed = 0.2f;
                leftRotateSpeed = 0.1f;
                rightRotate = 322;
                leftRotate = 38;
                atkPower = 1.15f;
                normalCollider = 10f;
                weakCollider = 25f;
                atkBody = 20;
                atk0 = 0.070f;
                atk1 = 0.500f;
                counterDelay = 0.150f;
                atkDelay = 0.050f;
                atk2 = 0.300f;
                attackGap = 0.400f;
                avoid0 = 0.200f;
                avoidDelay = 0.400f;
                avoid1 = 0.300f;
                avoidGap = 0.200f;
                colBodySpeed = 0.500f;
                colArmSpeed0 = 0.500f;
                colArmDelay = 0.500f;
                colArmSpeed1 = 0.400f;
                break;
            case 6:
                rightRotateSpeed = 0.2f;
                leftRotateSpeed = 0.1f;
                rightRotate = 322;
                leftRotate = 38;
                atkPower = 0.75f;
                normalCollider = 10f;
                weakCollider = 25f;
                atkBody = 17;
                atk0 = 0.000f;
                atk1 = 0.2f;
                counterDelay = 0.150f;
                atkDelay = 0.100f;
                atk2 = 0.200f;
                attackGap = 0.250f;
                avoid0 = 0.200f;
                avoidDelay = 0.400f;
                avoid1 = 0.200f;
                avoidGap = 0.080f;
                colBodySpeed = 0.270f;
                colArmSpeed0 = 0.270f;
                colArmDelay = 0.270f;
                colArmSpeed1 = 0.200f;
                break;
            case 7:
                rightRotateSpeed = 0.2f;
                leftRotateSpeed = 0.1f;
                rightRotate = 320;
                leftRotate = 40;
                atkPower = 1.2f;
                normalCollider = 10f;
                weakCollider = 25f;
                atkBody = 17;
                atk0 = 0.000f;
                atk1 = 0.150f;
                counterDelay = 0.130f;
                atkDelay = 0.070f;
                atk2 = 0.200f;
                attackGap = 0.200f;
                avoid0 = 0.100f;
                avoidDelay = 0.400f;
                avoid1 = 0.100f;
                avoidGap = 0.070f;
                colBodySpeed = 0.250f;
                colArmSpeed0 = 0.250f;
                colArmDelay = 0.250f;
                colArmSpeed1 = 0.200f;
                break;
            case 8:
                rightRotateSpeed = 0.25f;
                // The only case with leftRotateSpeed above rightRotateSpeed. atk0 of 0.3s delays
                // its strike the longest of all cases.
                leftRotateSpeed = 0.3f;
                rightRotate = 315;
                leftRotate = 45;
                atkPower = 1.5f;
                normalCollider = 7f;
                weakCollider = 20f;
                atkBody = 17;
                atk0 = 0.300f;
                atk1 = 0.200f;
                counterDelay = 0.150f;
                atkDelay = 0.200f;
                atk2 = 0.200f;
                attackGap = 0.300f;
                avoid0 = 0.200f;
                avoidDelay = 0.400f;
                avoid1 = 0.300f;
                avoidGap = 0.100f;
                colBodySpeed = 0.500f;
                colArmSpeed0 = 0.500f;
                colArmDelay = 0.500f;
                colArmSpeed1 = 0.400f;
                break;
        }
    }


}
