/*
 * Drives the second fighter. Its body leans back toward upright a little each frame, and once the
 * lean passes a per-opponent limit it loses the round and plays a fall. The attack and avoid
 * buttons start timed coroutines that tween the upper arm, the forearm and this hand. The doing
 * and damaging flags gate those buttons, so one action or hit reaction runs at a time. Any trigger
 * contact starts a hit reaction whose knockback depends on whether this side was in its counter
 * window while VSPlayerHand was attacking. Start picks the opponent's sprites and tuning before
 * play, and Lose passes the point to VSMain.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class VSEnemyHand : MonoBehaviour
{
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
    /// True from an accepted button press until the Attack or Avoid coroutine finishes, and blocks
    /// further presses meanwhile.
    /// </summary>
    private bool doing;
    /// <summary>
    /// True from a trigger contact until the hit reaction's arm delay ends, and blocks presses
    /// meanwhile.
    /// </summary>
    private bool damaging;
    /// <summary>
    /// Static and true only in the middle phase of Attack, from atk0 until atk0 + counterDelay +
    /// atkDelay after the press.
    /// </summary>
    public static bool attacking;
    /// <summary>
    /// While true, a hit landing as VSPlayerHand.attacking is set uses weakCollider instead of
    /// normalCollider. It is set during the wind-up of Attack and for avoidGap after Avoid.
    /// </summary>
    private bool counter;

    /// <summary>
    /// Wind-up wait before the swing, during which only the counter window is open; it defaults to
    /// 0.
    /// </summary>
    private float atk0;

    public Sprite[] footImg;
    public Sprite[] bodyImg;
    public Sprite[] zyouwanImg;
    public Sprite[] zenwanImg;
    public Sprite[] handImg;
    
    /// <summary>
    /// Degrees per frame that Update turns the body back toward upright. The turn is applied once
    /// per frame, not scaled by time, so the drift depends on frame rate.
    /// </summary>
    private float rightRotateSpeed = 0.2f;
    private float leftRotateSpeed = 0.1f;
    /// <summary>
    /// Lose thresholds in local z degrees: below rightRotate on the 180-359 side, or above
    /// leftRotate on the 1-180 side. 325 and 35 both sit 35 degrees from upright.
    /// </summary>
    private int rightRotate = 325;
    private int leftRotate = 35;

    /// <summary>
    /// Base knockback in degrees for a normal hit and for a hit inside the counter window,
    /// multiplied by VSPlayerHand.atkPower.
    /// </summary>
    private float normalCollider = 10.0f;
    private float weakCollider = 25.0f;
    /// <summary>
    /// Degrees added to the body's current angle when an attack starts.
    /// </summary>
    private int atkBody = 20;
    /// <summary>
    /// Tween times and waits for Attack. With the defaults, the whole attack takes atk0 +
    /// counterDelay + atkDelay + attackGap = 0 + 0.15 + 0.15 + 0.3 = 0.6 s before another press is
    /// accepted.
    /// </summary>
    private float atk1 = 0.3f;
    private float counterDelay = 0.15f;
    private float atkDelay = 0.15f;
    private float atk2 = 0.2f;
    private float attackGap = 0.3f;

    /// <summary>
    /// Avoid timings: the collider stays off for avoidDelay, then counter stays on for avoidGap, so
    /// the default avoid lasts 0.4 + 0.1 = 0.5 s.
    /// </summary>
    private float avoid0 = 0.2f;
    private float avoidDelay = 0.4f;
    private float avoid1 = 0.2f;
    private float avoidGap = 0.1f;

    /// <summary>
    /// Hit reaction timings; colArmDelay is also how long damaging stays true.
    /// </summary>
    private float colBodySpeed = 0.3f;
    private float colArmSpeed0 = 0.3f;
    private float colArmDelay = 0.3f;
    private float colArmSpeed1 = 0.2f;
    
    /// <summary>
    /// Opponent index from PlayerSelect. It indexes every sprite array and picks the EnemyParams
    /// case.
    /// </summary>
    private int p2Num;

    public static float atkPower = 1;

    /// <summary>
    /// Static count of accepted attack and avoid presses. VSMain.TimeUp compares it with
    /// VSPlayerHand.JudgeCountP to decide a round that runs out of time.
    /// </summary>
    public static int JudgeCountE = 0;
    
    public AudioClip kara, fall;
    
    void Start()
    {
        // Read first, because EnemySprites and EnemyParams both depend on it.
        p2Num = PlayerSelect.selectedP2Num;
        EnemySprites();
        EnemyParams();
    }

    void Update()
    {
        // Local z is in 0-360, and the 1-180 band is a lean to the positive side, turned back by
        // leftRotateSpeed. The 1 and 359 edges leave a dead zone, so an upright body stays still.
        // Nothing drifts unless a round is running.
        if(body.transform.localEulerAngles.z > 1 && body.transform.localEulerAngles.z < 180 && VSMain.startFlag)
        {
            body.transform.Rotate(new Vector3(0, 0, -leftRotateSpeed));

            if(body.transform.localEulerAngles.z > leftRotate)
            {
                // Lose clears VSMain.startFlag before its first wait. These branches therefore
                // stop on the next frame, and Lose and PlayerFall each start only once.
                StartCoroutine("Lose", false);
                StartCoroutine("PlayerFall", 0);
            }
        }
        if(body.transform.localEulerAngles.z < 359 && body.transform.localEulerAngles.z > 180 && VSMain.startFlag)
        {
            body.transform.Rotate(new Vector3(0, 0, rightRotateSpeed));

            // The 180-359 band counts down from 360, so a smaller angle is a bigger lean. For
            // example, 330 is within the limit, but 320 is past the default 325.
            if(body.transform.localEulerAngles.z < rightRotate)
            {
                StartCoroutine("Lose", false);
                StartCoroutine("PlayerFall", 1);
            }
        }
        
        // Leaning more than 20 degrees to the positive side switches to the taller collider box.
        if(body.transform.localEulerAngles.z > 20 && body.transform.localEulerAngles.z < 180)
        {
            this.GetComponent<BoxCollider2D>().size = new Vector2(0.65f, 0.9f);
        }
        else
        {
            this.GetComponent<BoxCollider2D>().size = new Vector2(0.65f, 0.7f);
        }
    }

    public void PushAtkBtn()
    {
        // Refused while another action or a hit reaction runs, or outside a live round.
        if(!doing && !damaging && VSMain.startFlag)
        {
            doing = true;
            StartCoroutine("Attack");
            // Only accepted presses count toward the time-up judgement.
            VSEnemyHand.JudgeCountE++;
            
            GetComponent<AudioSource>().PlayOneShot(kara);
            
            // The target is relative to the current angle, so an attack adds atkBody on top of any
            // lean already present. Update then pulls the body back. The same +90 appears in the
            // hit reaction's target.
            iTween.RotateTo(body, iTween.Hash("z", body.transform.localEulerAngles.z + atkBody + 90, "EaseType", "easeInSine", "time", 0.2f));
        }
    }

    IEnumerator Attack()
    {
        // The counter window opens at once, so a hit during the wind-up counts as a counter.
        counter = true;

        yield return new WaitForSeconds(atk0);
        
        // Swing phase: attacking stays set for counterDelay + atkDelay. With case 1, that is from
        // 0.05 s to 0.25 s after the press.
        attacking = true;
        iTween.RotateTo(zyouwan, iTween.Hash("z", 5, "time", atk1));
        iTween.RotateTo(zenwan, iTween.Hash("z", 0, "time", atk1));
        iTween.RotateTo(gameObject, iTween.Hash("z", -90, "time", atk1));
        yield return new WaitForSeconds(counterDelay);
        
        counter = false;
        
        yield return new WaitForSeconds(atkDelay);
        
        // The arm returns to the rest angles that Avoid and the hit reaction also use (270 there
        // equals -90 here). doing clears only after attackGap.
        attacking = false;
        iTween.RotateTo(zyouwan, iTween.Hash("z", 75, "time", atk2));
        iTween.RotateTo(zenwan, iTween.Hash("z", -70, "time", atk2));
        iTween.RotateTo(gameObject, iTween.Hash("z", -90, "time", atk2));
        yield return new WaitForSeconds(attackGap);

        doing = false;
    }

    public void PushAvoidBtn()
    {
        if(!doing && !damaging && VSMain.startFlag)
        {
            doing = true;
            VSEnemyHand.JudgeCountE++;

            GetComponent<AudioSource>().PlayOneShot(kara);
            
            StartCoroutine("Avoid");
        }
    }

    IEnumerator Avoid()
    {
        // With the collider off, OnTriggerEnter2D cannot fire, so no hit lands until the collider
        // is re-enabled after avoidDelay.
        GetComponent<BoxCollider2D>().enabled = false;

        iTween.RotateTo(zyouwan, iTween.Hash("z", -50, "time", avoid0));
        iTween.RotateTo(zenwan, iTween.Hash("z", -80, "time", avoid0));
        iTween.RotateTo(gameObject, iTween.Hash("z", -110, "time", avoid0));

        yield return new WaitForSeconds(avoidDelay);

        iTween.RotateTo(zyouwan, iTween.Hash("z", 75, "time", avoid1));
        iTween.RotateTo(zenwan, iTween.Hash("z", -70, "time", avoid1));
        iTween.RotateTo(gameObject, iTween.Hash("z", 270, "time", avoid1));

        GetComponent<BoxCollider2D>().enabled = true;

        // Right after the dodge, a hit while the other fighter is attacking counts as a counter
        // for avoidGap.
        counter = true;

        yield return new WaitForSeconds(avoidGap);

        counter = false;

        doing = false;
    }

    /// <summary>
    /// Reacts to any trigger contact; the other collider is not checked.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collider)
    {
        // damaging is set after the coroutine starts, but the coroutine clears it only after its
        // wait, so the flag ends up false as intended.
        StartCoroutine("HandsColliderNormal");
        damaging = true;
    }

    IEnumerator HandsColliderNormal()
    {
        // Example: normalCollider 10 with VSPlayerHand.atkPower 1.3 gives 13 degrees of knockback,
        // and in the counter window weakCollider 25 gives 32.5. doing is not touched, so an Attack
        // or Avoid already running keeps its own timing.
        if(counter && VSPlayerHand.attacking)
        {
            iTween.RotateTo(body, iTween.Hash("z", body.transform.localEulerAngles.z - weakCollider * VSPlayerHand.atkPower + 90, "time", colBodySpeed));
            StartCoroutine("CounterTextOn");
        }
        else
        {
            iTween.RotateTo(body, iTween.Hash("z", body.transform.localEulerAngles.z - normalCollider * VSPlayerHand.atkPower + 90, "time", colBodySpeed));
        }
        iTween.RotateTo(zyouwan, iTween.Hash("z", 100, "time", colArmSpeed0));
        iTween.RotateTo(zenwan, iTween.Hash("z", -80, "time", colArmSpeed0));
        iTween.RotateTo(gameObject, iTween.Hash("z", -100, "time", colArmSpeed0));
        // damaging clears after colArmDelay, while the return tween is still running.
        yield return new WaitForSeconds(colArmDelay);
        iTween.RotateTo(zyouwan, iTween.Hash("z", 75, "time", colArmSpeed1));
        iTween.RotateTo(zenwan, iTween.Hash("z", -70, "time", colArmSpeed1));
        iTween.RotateTo(gameObject, iTween.Hash("z", 270, "time", colArmSpeed1));
        damaging = false;
    }

    /// <summary>
    /// Shows the counter label for one second.
    /// </summary>
    IEnumerator CounterTextOn()
    {
        counterText.SetActive(true);
        yield return new WaitForSeconds(1f);
        counterText.SetActive(false);
    }

    /// <summary>
    /// Called from Update on a fall with false, and by VSMain.TimeUp with true. The pause button is
    /// disabled in both cases, even when the round is already over.
    /// </summary>
    public IEnumerator Lose(bool timeUpKey)
    {
        pauseBtn.GetComponent<Button>().enabled = false;

        // startFlag is already false after a time-up, so timeUpKey lets that path through. On a
        // fall, only the first call passes.
        if(VSMain.startFlag || timeUpKey)
        {
            VSMain.startFlag = false;
            // This fighter losing scores a point for player 1.
            VSMain.player1Point++;

            // Only the fall waits, which gives PlayerFall time to play.
            if(!timeUpKey)
            {
                yield return new WaitForSeconds(1.5f);
            }

            p1WinnerText.SetActive(true);

            iTween.ScaleTo(p1WinnerText, iTween.Hash("x", 1, "y", 1, "time", 0.5f));

            // Marks the icon for the point just won: point 1 uses p1WinIcon[0], and point 3 uses
            // p1WinIcon[2].
            if(VSMain.player1Point == 1)
            {
                p1WinIcon[0].GetComponent<Image>().sprite = winIcon;
            }
            if(VSMain.player1Point == 2)
            {
                p1WinIcon[1].GetComponent<Image>().sprite = winIcon;
            }
            if(VSMain.player1Point == 3)
            {
                p1WinIcon[2].GetComponent<Image>().sprite = winIcon;
            }

            yield return new WaitForSeconds(2f);

            // The third point ends the match through VSMain.GetPoint3. Otherwise the scene reloads
            // for the next round, and the static points carry over.
            if(VSMain.player1Point == 3)
            {
                p1WinnerText.SetActive(false);
                MainObject.GetComponent<VSMain>().StartCoroutine("GetPoint3", 1);
            }
            else
            {
                FadeManager.Instance.LoadLevel("VSMode", 0.2f);
            }

        }
    }

    /// <summary>
    /// dir 0 is a fall past leftRotate, and dir 1 is a fall past rightRotate.
    /// </summary>
    private IEnumerator PlayerFall(int dir)
    {
        // Disabling the collider stops any further hits during the fall.
        GetComponent<BoxCollider2D>().enabled = false;

        // The raised sorting orders keep foot, body, upper arm, forearm and hand stacked in that
        // order while they fall.
        foot.GetComponent<SpriteRenderer>().sortingOrder = 5;
        body.GetComponent<SpriteRenderer>().sortingOrder = 6;
        zyouwan.GetComponent<SpriteRenderer>().sortingOrder = 7;
        zenwan.GetComponent<SpriteRenderer>().sortingOrder = 8;
        GetComponent<SpriteRenderer>().sortingOrder = 9;

        if(dir == 0)
        {
            iTween.RotateTo(foot, iTween.Hash("z", 135, "time", 0.5f, "easetype", "easeInQuad"));
            iTween.RotateTo(body, iTween.Hash("z", 180, "time", 5f));

        }
        else
        {
            iTween.RotateTo(foot, iTween.Hash("z", 45, "time", 0.5f , "easetype", "easeInQuad"));
            iTween.RotateTo(body, iTween.Hash("z", 10, "time", 5f));
        }
        
        yield return new WaitForSeconds(0.5f);

        // Starts after the first 0.5 s of the tilt, then slides the player object to x 8 over 3.5
        // s.
        iTween.MoveTo(player, iTween.Hash("position", new Vector3(8, 0, 0), "time", 3.5f, "easetype", "easeOutCirc"));

        GetComponent<AudioSource>().PlayOneShot(fall);
    }

    void EnemySprites()
    {
        // Every sprite array needs an entry at index p2Num.
        foot.GetComponent<SpriteRenderer>().sprite = footImg[p2Num];
        body.GetComponent<SpriteRenderer>().sprite = bodyImg[p2Num];
        zyouwan.GetComponent<SpriteRenderer>().sprite = zyouwanImg[p2Num];
        zenwan.GetComponent<SpriteRenderer>().sprite = zenwanImg[p2Num];
        GetComponent<SpriteRenderer>().sprite = handImg[p2Num];
    }

    /// <summary>
    /// Per-opponent tuning; case 0 keeps the field defaults and sets atkPower back to 1. atkPower is
    /// static and is read by VSPlayerHand to size this fighter's hits. It is only reset here, so a
    /// number outside these cases keeps whatever value was last set. atk0 defaults to 0.
    /// </summary>
    void EnemyParams()
    {
        switch (p2Num)
        {
            case 0:
                atkPower = 1;
                break;
            
            // Both lose limits sit 30 degrees from upright, and the counter window is atk0 +
            // counterDelay = 0.05 + 0.15 = 0.2 s.
            case 1:
                rightRotateSpeed = 0.2f;
                leftRotateSpeed = 0.1f;
                rightRotate = 330;
                leftRotate = 30;
                
                atkPower = 1.3f;

                normalCollider = 10f;
                weakCollider = 25f;
                atkBody = 15;
                atk0 = 0.05f;
                atk1 = 0.4f;
                counterDelay = 0.15f;
                atkDelay = 0.05f;
                atk2 = 0.25f;
                attackGap = 0.35f;
                avoid0 = 0.2f;
                avoidDelay = 0.4f;
                avoid1 = 0.3f;
                avoidGap = 0.2f;
                colBodySpeed = 0.5f;
                colArmSpeed0 = 0.5f;
                colArmDelay = 0.5f;
                colArmSpeed1 = 0.4f;
                break;

            // Quick actions: an attack totals 0 + 0.15 + 0.05 + 0.2 = 0.4 s, and an avoid totals
            // 0.4 + 0.065 = 0.465 s.
            case 2:
                rightRotateSpeed = 0.2f;
                leftRotateSpeed = 0.1f;
                rightRotate = 330;
                leftRotate = 30;

                atkPower = 0.85f;

                normalCollider = 10f;
                weakCollider = 25f;
                atkBody = 15;
                atk0 = 0f;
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
                rightRotate = 320;
                leftRotate = 40;
                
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

            // Both knockback values are the defaults scaled by 1.15: 10 x 1.15 = 11.5 and 25 x
            // 1.15 = 28.75.
            case 4:
                rightRotateSpeed = 0.2f;
                leftRotateSpeed = 0.1f;
                rightRotate = 330;
                leftRotate = 30;

                atkPower = 1.15f;

                normalCollider = 11.5f;
                weakCollider = 28.75f;
                atkBody = 20;
                atk0 = 0f;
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
                rightRotate = 322;
                leftRotate = 38;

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
                rightRotate = 322;
                leftRotate = 38;
                
                atkPower = 0.75f;

                normalCollider = 10f;
                weakCollider = 25f;
                atkBody = 17;
                atk0 = 0f;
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
                rightRotate = 320;
                leftRotate = 40;
                
                atkPower = 1.20f;

                normalCollider = 10f;
                weakCollider = 25f;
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

            // The body drifts back faster on the positive side (0.3 degrees per frame versus 0.1),
            // but the limits widen to 45 degrees. With atk0 at 0.3, the counter window lasts 0.3 +
            // 0.15 = 0.45 s.
            case 8:
                rightRotateSpeed = 0.25f;
                leftRotateSpeed = 0.3f;
                rightRotate = 315;
                leftRotate = 45;
                
                atkPower = 1.50f;

                normalCollider = 7f;
                weakCollider = 20f;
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
                colBodySpeed = 0.5f;
                colArmSpeed0 = 0.5f;
                colArmDelay = 0.5f;
                colArmSpeed1 = 0.4f;
                break;
        }
    }
}
