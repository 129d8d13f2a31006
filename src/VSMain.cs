/*
 * Runs one round of the VS scene. Start counts the round and plays the intro, which sets startFlag
 * so the 30-second timer and the fighters' input run. A round ends either in a fighter's Lose or,
 * when the timer runs out, in TimeUp, which picks the loser by press counts; a third point leads
 * to GetPoint3. The pause, restart and exit buttons freeze and release play through Time.timeScale
 * and startFlag.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Match flow. startFlag gates all input and the fighters' drift. The points and round count are
/// static so they survive the scene reload between rounds, and they are reset when a match ends
/// or is left.
/// </summary>
public class VSMain : MonoBehaviour
{
    public static bool startFlag = false;

    public GameObject roundText;
    public GameObject fightText;

    public GameObject countText;
    public GameObject countWrap;
    public GameObject[] winWrap;
    public GameObject stageClearText;
    public GameObject gameOverText;


    public GameObject pauseBtn;

    /// <summary>
    /// Seconds left in the round. It counts down only while startFlag is set, so pausing freezes
    /// it.
    /// </summary>
    private float timeCount = 30.0f;

    public static int player1Point = 0;     //プレイヤーの勝ちポイント
    public static int player2Point = 0;     //敵の勝ちポイント
    public static int roundCount = 0;

    public Sprite winIcon;
    
    public GameObject dodais;

    public GameObject gameBtns;
    public GameObject player;

    public GameObject blackPanel;
    public GameObject modalPanel;
    public GameObject cautionModalPanel;

    public GameObject[] Hanabi;

    public GameObject TimeUpText;
    public GameObject JudgeText;
    
    public AudioClip roundSE, fightSE, fanfareSE;

    // Use this for initialization
    void Start ()
    {
        // Each round reloads the scene, so this runs once per round and gives the round its
        // number.
        roundCount++;

        startFlag = false;
        // Press counts start at zero each round for the time-up judgement.
        VSPlayerHand.JudgeCountP = 0;
        VSEnemyHand.JudgeCountE = 0;
        StartCoroutine("RoundText");
        // The BGM objects are looked up by name and must exist in the scene.
        GameObject.Find("HomeBGM").GetComponent<AudioSource>().enabled = false;
        GameObject.Find("BattleBGM1").GetComponent<AudioSource>().enabled = true;
    }

    void Update()
    {


        if(startFlag)
        {
            timeCount -= Time.deltaTime;	//Time.deltaTimeは前のフレームを実行するのに掛かった時間
            countText.GetComponent<Text>().text = timeCount.ToString("F0");

            // The round ends at 0.5 s instead of 0. Clearing startFlag first keeps TimeUp from
            // being started again on the next frame.
            if(timeCount <= 0.5f)
            {
                startFlag = false;
                StartCoroutine("TimeUp");
            }
        }
    }


    /// <summary>
    /// Intro timing: 0.5 s wait, round label for 1 s, fight label for 0.5 s, then play starts. The
    /// HUD appears 0.5 s after that.
    /// </summary>
    IEnumerator RoundText()
    {
        yield return new WaitForSeconds(0.5f);
        roundText.SetActive(true);
        roundText.GetComponent<Text>().text = "Round" + roundCount;
        iTween.ScaleTo(roundText, iTween.Hash("x", 1, "y", 1, "time", 0.5f));
        GetComponent<AudioSource>().PlayOneShot(roundSE);

        yield return new WaitForSeconds(1f);

        roundText.SetActive(false);
        fightText.SetActive(true);
        iTween.ScaleTo(fightText, iTween.Hash("x", 1.5, "y", 1.5, "time", 0.3f));
        GetComponent<AudioSource>().PlayOneShot(fightSE);

        yield return new WaitForSeconds(0.5f);

        fightText.SetActive(false);

        startFlag = true;

        yield return new WaitForSeconds(0.5f);

        fightText.SetActive(false);

        countWrap.SetActive(true);
        pauseBtn.SetActive(true);
        winWrap[0].SetActive(true);
        winWrap[1].SetActive(true);
        winWrap[2].SetActive(true);
        winWrap[3].SetActive(true);
        winWrap[4].SetActive(true);
        winWrap[5].SetActive(true);


        // winWrap 0 and 1 show player 1's points, and 2 and 3 show player 2's. A third point never
        // reaches here, because the match ends instead.
        if(player1Point == 1)
        {
            winWrap[0].GetComponent<Image>().sprite = winIcon;
        }
        if(player1Point == 2)
        {
            winWrap[0].GetComponent<Image>().sprite = winIcon;
            winWrap[1].GetComponent<Image>().sprite = winIcon;
        }
        if(player2Point == 1)
        {
            winWrap[2].GetComponent<Image>().sprite = winIcon;
        }
        if(player2Point == 2)
        {
            winWrap[2].GetComponent<Image>().sprite = winIcon;
            winWrap[3].GetComponent<Image>().sprite = winIcon;

        }

    }


    /// <summary>
    /// Match end: winner 1 shows the clear text, and any other value shows the game-over text.
    /// VSEnemyHand.Lose calls it with 1.
    /// </summary>
    public IEnumerator GetPoint3(int winner)
    {
        countWrap.SetActive(false);
        winWrap[0].SetActive(false);
        winWrap[1].SetActive(false);
        winWrap[2].SetActive(false);
        winWrap[3].SetActive(false);
        winWrap[4].SetActive(false);
        winWrap[5].SetActive(false);

        if(winner == 1)
        {
            stageClearText.SetActive(true);
            iTween.ScaleTo(stageClearText, iTween.Hash("x", 1, "y", 1, "time", 0.5f));
        }
        else
        {
            gameOverText.SetActive(true);
            iTween.ScaleTo(gameOverText, iTween.Hash("x", 1, "y", 1, "time", 0.5f));
        }

        // ConfettiManager must sit on this same object.
        ConfettiManager conf = GetComponent<ConfettiManager>();
        conf.StartCoroutine("Confetti");

        GameObject.Find("BattleBGM1").GetComponent<AudioSource>().enabled = false;
        GetComponent<AudioSource>().PlayOneShot(fanfareSE);
       
        // The result stays on screen for 4 s before the game leaves for player select.
        yield return new WaitForSeconds(4f);
     
        gameBtns.SetActive(false);

        GameObject bm = GameObject.Find("BannerManager");
        if (bm != null)
        {
            bm.GetComponent<BannerManager>().BannerBtn(0);
        }
        FadeManager.Instance.LoadLevel("PlayerSelect", 0.3f);

        
        // The statics are reset so the next match starts at round 1 with no points.
        player1Point = 0;
        player2Point = 0;
        roundCount = 0;

    }


    /// <summary>
    /// Spawns 21 random fireworks from the first three Hanabi prefabs, one every 0.5 s. Each
    /// appears at y -6 and x -2 to 2, since the integer range excludes 3.
    /// </summary>
    IEnumerator StartHanabi()
    {
        for(int i = 0; i <= 20; i++)
        {
            GameObject hanabi = Instantiate(Hanabi[Random.Range(0, 3)]);
            hanabi.transform.position = new Vector3(Random.Range(-2, 3), -6, 0);

            yield return new WaitForSeconds(0.5f);
        }
    }

    public void PushPauseBtn()
    {
        if(startFlag)
        {
            modalPanel.SetActive(true);
            // Time.timeScale 0 halts scaled-time waits and deltaTime. Clearing startFlag also
            // stops the timer and blocks the fighters' buttons.
            Time.timeScale = 0f;
            startFlag = false;
        }
    }

    void OnApplicationPause (bool pauseStatus)
    {
        // Runs on any pause notification while a round is live, whatever pauseStatus is. Once
        // paused, startFlag is false, so a later call does nothing.
        if(startFlag)
        {
            modalPanel.SetActive(true);
            Time.timeScale = 0f;
            startFlag = false;
        }
    }

    /// <summary>
    /// Closes either panel and resumes the round.
    /// </summary>
    public void PushReStartBtn()
    {
        modalPanel.SetActive(false);
        cautionModalPanel.SetActive(false);
        Time.timeScale = 1;
        startFlag = true;
    }

    /// <summary>
    /// Swaps the pause menu for the confirmation panel.
    /// </summary>
    public void PushPreExitBtn()
    {
        modalPanel.SetActive(false);
        cautionModalPanel.SetActive(true);
    }

    public void PushExitBtn()
    {
        // timeScale is restored before loading, so the title scene does not start frozen.
        Time.timeScale = 1;

        //Banner 非表示
        GameObject bm = GameObject.Find("BannerManager");
        if (bm != null)
        {
            bm.GetComponent<BannerManager>().BannerBtn(0);
        }

        //フェードアウトしながらタイトル画面に戻る
        FadeManager.Instance.LoadLevel("Title", 0.3f);

        player1Point = 0;
        player2Point = 0;
        roundCount = 0;
    }

    /// <summary>
    /// Hides the HUD and shows the time-up label for 2 s, then the judge label for 1.5 s. It then
    /// restores the HUD and makes one fighter lose.
    /// </summary>
    IEnumerator TimeUp()
    {
        countWrap.SetActive(false);
        winWrap[0].SetActive(false);
        winWrap[1].SetActive(false);
        winWrap[2].SetActive(false);
        winWrap[3].SetActive(false);
        winWrap[4].SetActive(false);
        winWrap[5].SetActive(false);

        TimeUpText.SetActive(true);
        iTween.ScaleTo(TimeUpText, iTween.Hash("x", 1, "y", 1, "time", 0.5f));

        yield return new WaitForSeconds(2f);

        TimeUpText.SetActive(false);
        JudgeText.SetActive(true);
        iTween.ScaleTo(JudgeText, iTween.Hash("x", 1, "y", 1, "time", 0.5f));

        yield return new WaitForSeconds(1.5f);

        JudgeText.SetActive(false);

        countWrap.SetActive(true);
        winWrap[0].SetActive(true);
        winWrap[1].SetActive(true);
        winWrap[2].SetActive(true);
        winWrap[3].SetActive(true);
        winWrap[4].SetActive(true);
        winWrap[5].SetActive(true);

        // More accepted presses wins: the side with fewer is sent Lose(true). In VSEnemyHand that
        // flag lets Lose run although startFlag is already false. The fighters are found by the
        // names Ehand and Phand.
        if(VSPlayerHand.JudgeCountP > VSEnemyHand.JudgeCountE)
        {
            GameObject Ehand = GameObject.Find("Ehand");
            VSEnemyHand vseh = Ehand.GetComponent<VSEnemyHand>();
            vseh.StartCoroutine("Lose", true);
        }
        if(VSPlayerHand.JudgeCountP < VSEnemyHand.JudgeCountE)
        {
            GameObject Phand = GameObject.Find("Phand");
            VSPlayerHand vsph = Phand.GetComponent<VSPlayerHand>();
            vsph.StartCoroutine("Lose", true);
        }
        if(VSPlayerHand.JudgeCountP == VSEnemyHand.JudgeCountE)
        {
            // A tie is settled by a coin flip, since Range(0, 2) returns 0 or 1.
            if(Random.Range(0, 2) == 0)
            {
                GameObject Ehand = GameObject.Find("Ehand");
                VSEnemyHand vseh = Ehand.GetComponent<VSEnemyHand>();
                vseh.StartCoroutine("Lose", true);
            }
            else
            {
                GameObject Phand = GameObject.Find("Phand");
                VSPlayerHand vsph = Phand.GetComponent<VSPlayerHand>();
                vsph.StartCoroutine("Lose", true);
            }
            
        }

        // The counts are cleared here as well as in Start.
        VSPlayerHand.JudgeCountP = 0;
        VSEnemyHand.JudgeCountE = 0;
    }
}
