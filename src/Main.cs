using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Story match flow, as VSMain is for VS: best of three against the computer, one stage a match.
/// The run (stage and score), the points and the round count are static so they survive the scene
/// reload between rounds.
/// </summary>
public class Main : MonoBehaviour
{
    public static bool startFlag = false;

    public static int stageCount = 1;       //ステージ数（1〜8）
    public static float score = 0;          //ストーリー全体のスコア
    public static float timeScore;          //残り時間
    public static float teqScore;           //テクニックスコア
    public static float stageTimeScore;
    public static float stageTeqScore;
    public static float teqDecline = 10f;   //アクション1回で減るテクニックスコア
    private const float teqBase = 1000f;
    private const int lastStage = 8;

    public static int player1Point = 0;     //プレイヤーの勝ちポイント
    public static int player2Point = 0;     //敵の勝ちポイント
    public static int roundCount = 0;

    public GameObject roundText;
    public GameObject fightText;
    public GameObject countText;
    public GameObject countWrap;
    public GameObject[] winWrap;
    public GameObject stageClearText;
    public GameObject gameOverText;
    public GameObject timeScoreText;
    public GameObject teqScoreText;
    public GameObject scoreText;
    public GameObject pauseBtn;
    public GameObject gameBtns;
    public GameObject modalPanel;
    public GameObject cautionModalPanel;
    public GameObject TimeUpText;
    public GameObject JudgeText;

    public Sprite winIcon;
    public AudioClip roundSE, fightSE, fanfareSE;

    private float timeCount = 30.0f;

    void Start ()
    {
        // roundCount is static and goes back to 0 only in GetPoint2 and PushExitBtn, so it counts
        // the rounds of one match.
        roundCount++;

        startFlag = false;
        timeScore = timeCount;
        teqScore = teqBase;
        // Action counts are kept per round, for the time-up judgement.
        PlayerHand.JudgeCountP = 0;
        EnemyHand.JudgeCountE = 0;
        StartCoroutine("RoundText");

        // The final and extra stages (7 and 8) have their own battle music.
        bool lastStages = stageCount >= 7;
        // GameObject.Find returns null for a missing or inactive object, and GetComponent on it
        // then throws, so the three music objects must be there.
        GameObject.Find("HomeBGM").GetComponent<AudioSource>().enabled = false;
        GameObject.Find("BattleBGM1").GetComponent<AudioSource>().enabled = !lastStages;
        GameObject.Find("BattleBGM2").GetComponent<AudioSource>().enabled = lastStages;
    }

    void Update()
    {
        if(startFlag)
        {
            timeCount -= Time.deltaTime;
            // A quicker win leaves more time, and so a higher time score.
            timeScore = timeCount;
            // F0 rounds, so 29.6 seconds shows as 30.
            countText.GetComponent<Text>().text = timeCount.ToString("F0");

            if(timeCount <= 0.5f)
            {
                // This is cleared before the coroutine starts, so TimeUp runs once rather than
                // every frame.
                startFlag = false;
                StartCoroutine("TimeUp");
            }
        }
    }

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
        // The clock starts 2 seconds after Start (0.5 + 1 + 0.5), and the pause button appears
        // half a second later.
        startFlag = true;

        yield return new WaitForSeconds(0.5f);

        pauseBtn.SetActive(true);
        ShowHud(true);

        // winWrap 0 and 1 are the player's points, 2 and 3 the opponent's.
        if(player1Point == 1)
        {
            winWrap[0].GetComponent<Image>().sprite = winIcon;
        }
        if(player2Point == 1)
        {
            winWrap[2].GetComponent<Image>().sprite = winIcon;
        }
    }

    void ShowHud(bool show)
    {
        countWrap.SetActive(show);
        foreach(GameObject wrap in winWrap)
        {
            wrap.SetActive(show);
        }
    }

    /// <summary>
    /// winner 1: the player won the match and clears the stage; 2: game over. A cleared stage below
    /// the last saves the run and goes on to Hub; the last stage cleared or a lost match ends the
    /// run at Title.
    /// </summary>
    public IEnumerator GetPoint2(int winner)
    {
        ShowHud(false);
        GameObject.Find("BattleBGM1").GetComponent<AudioSource>().enabled = false;
        GameObject.Find("BattleBGM2").GetComponent<AudioSource>().enabled = false;

        if(winner == 1)
        {
            stageClearText.SetActive(true);
            iTween.ScaleTo(stageClearText, iTween.Hash("x", 1, "y", 1, "time", 0.5f));
            timeScoreText.SetActive(true);
            timeScoreText.GetComponent<Text>().text = "Time " + stageTimeScore.ToString("F0");
            teqScoreText.SetActive(true);
            teqScoreText.GetComponent<Text>().text = "Technique " + stageTeqScore.ToString("F0");
            scoreText.SetActive(true);
            scoreText.GetComponent<Text>().text = "Total " + score.ToString("F0");

            GetComponent<ConfettiManager>().StartCoroutine("Confetti");
            GetComponent<AudioSource>().PlayOneShot(fanfareSE);
            // TOTALSTAGE counts every stage cleared, across runs.
            PlayerPrefs.SetInt("TOTALSTAGE", PlayerPrefs.GetInt("TOTALSTAGE", 0) + 1);
        }
        else
        {
            gameOverText.SetActive(true);
            iTween.ScaleTo(gameOverText, iTween.Hash("x", 1, "y", 1, "time", 0.5f));
        }

        yield return new WaitForSeconds(4f);

        gameBtns.SetActive(false);
        GameObject.Find("InsteManager").GetComponent<InsteManager>().ShowInste();

        // Clearing stage 7 saves STAGECOUNT 8; clearing stage 8 ends the run.
        if(winner == 1 && stageCount < lastStage)
        {
            // Title offers to resume the run from these keys.
            stageCount++;
            PlayerPrefs.SetInt("STAGECOUNT", stageCount);
            PlayerPrefs.SetFloat("STAGESCORE", score);
            PlayerPrefs.SetInt("SELECTPLAYER", PlayerSelect.selectedPlayer);
            FadeManager.Instance.LoadLevel("Hub", 0.3f);
        }
        else
        {
            // CLEAREDDIF only ever rises, to the highest difficulty won.
            if(winner == 1 && EnemyHand.Difficulty > PlayerPrefs.GetInt("CLEAREDDIF", 0))
            {
                PlayerPrefs.SetInt("CLEAREDDIF", EnemyHand.Difficulty);
            }
            PlayerPrefs.DeleteKey("STAGECOUNT");
            PlayerPrefs.DeleteKey("STAGESCORE");
            PlayerPrefs.DeleteKey("SELECTPLAYER");
            stageCount = 1;
            score = 0;
            FadeManager.Instance.LoadLevel("Title", 0.3f);
        }
        PlayerPrefs.Save();

        // Match state is reset here. stageCount and score carry over only after a cleared stage
        // below 8.
        player1Point = 0;
        player2Point = 0;
        roundCount = 0;
        stageTimeScore = 0;
        stageTeqScore = 0;
    }

    public void PushPauseBtn()
    {
        if(startFlag)
        {
            modalPanel.SetActive(true);
            // A scale of 0 stops deltaTime, so the clock freezes. Clearing startFlag also makes a
            // second pause do nothing.
            Time.timeScale = 0f;
            startFlag = false;
        }
    }

    void OnApplicationPause (bool pauseStatus)
    {
        // Leaving the app mid-round pauses the match as the pause button does.
        if(startFlag)
        {
            modalPanel.SetActive(true);
            Time.timeScale = 0f;
            startFlag = false;
        }
    }

    public void PushReStartBtn()
    {
        // Both modals close, whichever was open, and play resumes.
        modalPanel.SetActive(false);
        cautionModalPanel.SetActive(false);
        Time.timeScale = 1;
        startFlag = true;
    }

    public void PushPreExitBtn()
    {
        modalPanel.SetActive(false);
        cautionModalPanel.SetActive(true);
    }

    /// <summary>
    /// Leaves the match for Title. The saved run stays, so Title can offer to resume it.
    /// </summary>
    public void PushExitBtn()
    {
        // The time scale carries over to the next scene, and exit is reached from the paused
        // modal, so it must be set back to 1 first.
        Time.timeScale = 1;

        GameObject bm = GameObject.Find("BannerManager");
        if (bm != null)
        {
            bm.GetComponent<BannerManager>().BannerBtn(0);
        }

        FadeManager.Instance.LoadLevel("Title", 0.3f);

        player1Point = 0;
        player2Point = 0;
        roundCount = 0;
        stageTimeScore = 0;
        stageTeqScore = 0;
    }

    /// <summary>
    /// The side with fewer actions loses; a tie is decided by a coin flip.
    /// </summary>
    IEnumerator TimeUp()
    {
        ShowHud(false);
        TimeUpText.SetActive(true);
        iTween.ScaleTo(TimeUpText, iTween.Hash("x", 1, "y", 1, "time", 0.5f));

        yield return new WaitForSeconds(2f);

        TimeUpText.SetActive(false);
        JudgeText.SetActive(true);
        iTween.ScaleTo(JudgeText, iTween.Hash("x", 1, "y", 1, "time", 0.5f));

        yield return new WaitForSeconds(1.5f);

        JudgeText.SetActive(false);
        ShowHud(true);

        // Random.Range(0, 2) yields 0 or 1, so a tie goes to either side half the time.
        bool playerLoses = PlayerHand.JudgeCountP < EnemyHand.JudgeCountE
            || (PlayerHand.JudgeCountP == EnemyHand.JudgeCountE && Random.Range(0, 2) == 1);
        if(playerLoses)
        {
            // The loser's hand runs its Lose coroutine, which is started by name.
            GameObject.Find("Phand").GetComponent<PlayerHand>().StartCoroutine("Lose", true);
        }
        else
        {
            GameObject.Find("Ehand").GetComponent<EnemyHand>().StartCoroutine("Lose", true);
        }
    }
}
