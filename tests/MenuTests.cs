/*
 * Covers the title scene and the launch path through Boot. This includes the coin countdown fed by
 * the time saved in LASTTIME, the saved-run question, the review prompt and language-specific
 * text. Time away is simulated with Engine.Pause plus game-time waits, or with real sleeps where a
 * saved clock time is involved. Culture switches check that saved times parse across device
 * languages.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void Boot_keeps_the_music_credits_the_time_away_and_opens_the_title()
    {
        // The time is saved 60 seconds in the past, in the current culture's text format.
        PlayerPrefs.SetString("LASTTIME", DateTime.Now.AddSeconds(-60).ToString());
        Boot();
        Assert.Equal("Title", Engine.SceneName);
        Assert.True(Shown("PreLoad") && Shown("HomeBGM") && Shown("BattleBGM1") && Shown("BattleBGM2"));
        // The countdown starts at 180, so crediting about 60 seconds away leaves it between 117
        // and 121.
        Assert.InRange(GetCoinManager.keikaTime, 117f, 121f);
        // Pausing writes the current time to LASTTIME.
        Engine.Pause(true);
        Assert.InRange((DateTime.Now - DateTime.Parse(PlayerPrefs.GetString("LASTTIME"))).TotalSeconds, 0, 5);
        // A time saved under one device language is read under another, and one saved in a
        // language's own format by an earlier version credits nothing but opens the title.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        // The pause and resume here save the time while the culture is German. It is read back
        // below under US English.
        Engine.Pause(true);
        Engine.Pause(false);
        CultureInfo.CurrentCulture = new CultureInfo("en-US");
        System.Threading.Thread.Sleep(2000);
        GetCoinManager.keikaTime = 180f;
        Boot();
        Assert.Equal("Title", Engine.SceneName);
        // About two seconds of real sleep are credited from 180, with slack for the part second
        // that the saved text drops.
        Assert.InRange(GetCoinManager.keikaTime, 175.5f, 178f);
        PlayerPrefs.SetString("LASTTIME", DateTime.Now.AddSeconds(-60).ToString(new CultureInfo("de-DE")));
        Boot();
        // The culture is reset after Boot so that later tests do not inherit German parsing.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Assert.Equal("Title", Engine.SceneName);
    }

    [Fact]
    public void Title_shows_the_coins_plays_the_home_music_and_locks_VS_until_the_tutorial()
    {
        Boot();
        // The music flags are flipped so that the reload below must switch them back.
        Find("HomeBGM").GetComponent<AudioSource>().enabled = false;
        Find("BattleBGM1").GetComponent<AudioSource>().enabled = true;
        SceneManager.LoadScene("Title");
        Wait(0.1f);
        // A fresh save shows 2000 coins.
        Assert.Equal("2000", TextOf("CoinText"));
        Assert.True(Find("HomeBGM").GetComponent<AudioSource>().enabled);
        Assert.False(Find("BattleBGM1").GetComponent<AudioSource>().enabled);
        // The how-to button appears only for Japanese systems, as the next test shows.
        Assert.False(Shown("howToBtn"));
        Assert.Equal(("Story", "Logo"), (TextOf("StoryLabel"), Sprite("Logo")));

        Tap("VSBtn");
        Assert.True(Shown("UnlockVSText"));
        // A locked VS plays the ngBtn clip, and the scene stays on the Title.
        Assert.Equal("ngBtn", Find("Title").GetComponent<AudioSource>().played.Last().name);
        Assert.Equal("Title", Engine.SceneName);

        Tap("DebugAddBtn");
        // The debug button sets 100000 coins, clears up to difficulty 4 and marks the tutorial as
        // done, which unlocks VS.
        Assert.Equal((100000, 4, 1), (PlayerPrefs.GetInt("COIN"), PlayerPrefs.GetInt("CLEAREDDIF"), PlayerPrefs.GetInt("TUTORIAL")));
        Tap("VSBtn");
        Wait(0.5f);
        Assert.Equal("Player 1 Select", TextOf("TitleText"));
        Tap("BackBtn");
        Wait(0.6f);
        Tap("DebugDeleteBtn");
        Assert.Equal(0, PlayerPrefs.GetInt("TUTORIAL"));
    }

    [Fact]
    public void Japanese_systems_get_the_Japanese_text_font_sprite_and_the_how_to_panel()
    {
        Application.systemLanguage = SystemLanguage.Japanese;
        Boot();
        var label = Find("StoryLabel").GetComponent<Text>();
        // For Japanese, the label gets Japanese text, the Japanese font, size 40 and line spacing
        // 1.2.
        Assert.Equal(("ストーリー", "japaneseFont", 40, 1.2f), (label.text, label.font.name, label.fontSize, label.lineSpacing));
        Assert.Equal("ImageJP", Sprite("Logo"));
        Tap("howToBtn");
        Assert.True(Shown("howToModal"));
        Tap("CloseHowToBtn");
        Assert.False(Shown("howToModal"));
    }

    [Fact]
    public void Yes_resumes_the_saved_run_at_the_hub()
    {
        PlayerPrefs.SetInt("STAGECOUNT", 3);
        PlayerPrefs.SetFloat("STAGESCORE", 1234.5f);
        PlayerPrefs.SetInt("SELECTPLAYER", 2);
        Boot();
        Tap("StoryBtn");
        Assert.True(Shown("modalPanel"));
        Tap("YesBtn");
        Wait(0.5f);
        Assert.Equal("Hub", Engine.SceneName);
        // SELECTPLAYER 2 shows as Isaac, and the saved stage 3 labels the hub.
        Assert.Equal(("Stage 3", "Isaac"), (TextOf("stageText"), TextOf("Player1Name")));
        Assert.Equal(1234.5f, global::Main.score);
        // The saved key reads 1, with 1 also as the default, once the run has been picked up.
        Assert.Equal(1, PlayerPrefs.GetInt("STAGECOUNT", 1));
    }

    [Fact]
    public void No_clears_the_saved_run_and_opens_fighter_select()
    {
        PlayerPrefs.SetInt("STAGECOUNT", 3);
        global::Main.stageCount = 3;
        Boot();
        Tap("StoryBtn", "NoBtn");
        Wait(0.5f);
        Assert.Equal("PlayerSelect", Engine.SceneName);
        // Choosing No resets the static and the saved stage count to 1.
        Assert.Equal((1, 1), (global::Main.stageCount, PlayerPrefs.GetInt("STAGECOUNT", 1)));
    }

    [Fact]
    public void The_review_prompt_shows_once_and_the_review_counts_up_200_coins_on_return()
    {
        // Ten cleared stages make the review prompt appear at boot.
        PlayerPrefs.SetInt("TOTALSTAGE", 10);
        Boot();
        Assert.True(Shown("reviewModal"));
        Tap("ReviewBtn");
        Assert.Contains("[url] https://play.google.com/store/apps/details?id=", Printed);
        Assert.False(Shown("reviewModal"));
        Engine.Pause(true);
        Wait(5);
        // Returning from the review after time away adds 200 coins, taking 2000 to 2200.
        Engine.Pause(false);
        Wait(2);
        Assert.Equal(("2200", 2200), (TextOf("CoinText"), PlayerPrefs.GetInt("COIN")));
        SceneManager.LoadScene("Title");
        Wait(0.1f);
        // After one showing, reloading the title does not show the prompt again.
        Assert.False(Shown("reviewModal"));
    }

    [Fact]
    public void The_coin_countdown_shows_m_ss_credits_time_away_and_a_watched_video_pays_200()
    {
        Boot();
        // The first launch credits the part second that the saved time's text leaves out.
        Assert.Matches("^2:5[89]$", TextOf("GetCoinText"));
        Assert.False(Tappable("GetCoinBtn"));
        // Sixty seconds spent paused are credited as time away, taking 2:5x down to 1:5x.
        Engine.Pause(true);
        Wait(60);
        Engine.Pause(false);
        Wait(0.1f);
        Assert.Matches("^1:5[89]$", TextOf("GetCoinText"));
        GetCoinManager.keikaTime = 65.4f;
        Engine.Step();
        // 65.4 seconds shows as 1:05, with whole minutes and seconds truncated to two digits.
        Assert.Equal("1:05", TextOf("GetCoinText"));
        Wait(66);
        // After 66 more seconds the countdown has run out, and the video button becomes tappable.
        Assert.True(Tappable("GetCoinBtn"));
        Tap("GetCoinBtn");
        Wait(2);
        // The video pays 200 coins and restarts the countdown, which reads 2:58 after two seconds.
        Assert.Equal(("2200", "2:58"), (TextOf("CoinText"), TextOf("GetCoinText")));
        // Time counted on the title while the resume question is open is not counted again.
        PlayerPrefs.SetInt("STAGECOUNT", 3);
        float left = GetCoinManager.keikaTime;
        Tap("StoryBtn");
        Wait(30);
        Tap("NoBtn");
        Wait(0.5f);
        Tap("BackBtn");
        Wait(0.5f);
        // Thirty seconds with the question open, plus short transitions, lower the countdown by 30
        // to 32, not by double that.
        Assert.InRange(left - GetCoinManager.keikaTime, 30f, 32f);
    }
}
