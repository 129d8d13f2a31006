/*
 * Exercises the single-player battle scene, where the player's hand fights an EnemyHand. Tests set
 * statics and saved values before Enter, so the scene reads them on its first frames. Fight taps a
 * button every 0.4 s of game time until a condition holds. Tests that need exact timing disable
 * the opponent's script and drive it by calling its methods. Results are read back from Main's
 * statics, saved data and on-screen text.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BattleTests : GameTest
{
    /// <summary>
    /// The hand is looked up on every access because Enter loads a new scene, which leaves earlier
    /// instances stale.
    /// </summary>
    static EnemyHand Opponent => Find("Ehand").GetComponent<EnemyHand>();

    [Fact]
    public void A_won_best_of_three_clears_the_stage_and_saves_the_run_for_the_next_one()
    {
        // Difficulty is static and must be set before Enter, because the scene applies it while it
        // starts.
        EnemyHand.Difficulty = 1;
        Enter("Main");
        Wait(1);
        Assert.Equal("Round1", TextOf("roundText"));
        Assert.True(Find("BattleBGM1").GetComponent<AudioSource>().enabled);
        Assert.True(Fight("AtkBtn", () => global::Main.player1Point == 1, 30));
        Wait(0.6f);
        // Euler angles read in 0 to 360, so a lean of 45 degrees backward reads as 315. The check
        // allows one decimal place of slack.
        Assert.Equal(315f, Tilt("EnemyFoot"), 1);
        Assert.True(Until(() => Shown("roundText"), 5));
        Assert.Equal("Round2", TextOf("roundText"));
        Assert.True(Fight("AtkBtn", () => Shown("stageClearText"), 30));
        Assert.Matches("^Time [0-9]+$", TextOf("timeScoreText"));
        Assert.Matches("^Technique [0-9]+$", TextOf("teqScoreText"));
        // The total is the running score formatted with no decimals.
        Assert.Equal("Total " + global::Main.score.ToString("F0"), TextOf("scoreText"));
        Assert.Equal(1, PlayerPrefs.GetInt("TOTALSTAGE"));
        Assert.True(Until(() => Engine.SceneName == "Hub", 6));
        // One more frame after the Hub loads lets the interstitial print its line.
        Engine.Step();
        Assert.Matches("Interstitial ad .* shown", Printed);
        // The run is saved for the next stage: stage count 2, fighter 0, and the same score as the
        // static.
        Assert.Equal((2, 0, global::Main.score), (PlayerPrefs.GetInt("STAGECOUNT"), PlayerPrefs.GetInt("SELECTPLAYER"), PlayerPrefs.GetFloat("STAGESCORE")));
        Assert.True(global::Main.score > 0);
        Assert.Equal("Stage 2", TextOf("stageText"));
    }

    [Fact]
    public void An_idle_player_is_pushed_over_and_a_lost_match_ends_the_run()
    {
        // Nothing is tapped, so the strongest opponent scores on its own.
        EnemyHand.Difficulty = 5;
        PlayerPrefs.SetInt("STAGECOUNT", 3);
        global::Main.stageCount = 3;
        Enter("Main");
        Assert.True(Until(() => global::Main.player2Point == 1, 30));
        Wait(1.6f);
        Assert.True(Shown("p2WinnerText"));
        // The losing player's foot tilts the other way, so it reads 45 rather than 315.
        Assert.Equal(45f, Tilt("PlayerFoot"), 1);
        Assert.True(Until(() => Shown("gameOverText"), 40));
        Assert.True(Until(() => Engine.SceneName == "Title", 6));
        // STAGECOUNT is read with a default of 1, so either a deleted key or a stored 1 passes.
        Assert.Equal((1, 0f, 1), (global::Main.stageCount, global::Main.score, PlayerPrefs.GetInt("STAGECOUNT", 1)));
    }

    /// <summary>
    /// The row (3, 1, 3) clears at 3 over a recorded 1 and stores 3. The row (2, 4, 4) clears at 2
    /// but keeps the higher 4, so the larger value is kept.
    /// </summary>
    [Theory]
    [InlineData(3, 1, 3)]
    [InlineData(2, 4, 4)]
    public void Clearing_the_last_stage_records_the_difficulty_and_ends_the_run(int difficulty, int cleared, int recorded)
    {
        EnemyHand.Difficulty = difficulty;
        PlayerPrefs.SetInt("CLEAREDDIF", cleared);
        PlayerPrefs.SetInt("STAGECOUNT", 8);
        global::Main.stageCount = 8;
        // Stage 8 with one point already won means one more point ends the run.
        global::Main.player1Point = 1;
        Enter("Main");
        Wait(3);
        Assert.True(Find("BattleBGM2").GetComponent<AudioSource>().enabled);
        // The coroutine is started by name to make the opponent lose without a fight.
        Opponent.StartCoroutine("Lose", true);
        Assert.True(Until(() => Engine.SceneName == "Title", 10));
        Assert.Equal((recorded, 1, 1), (PlayerPrefs.GetInt("CLEAREDDIF"), PlayerPrefs.GetInt("STAGECOUNT", 1), global::Main.stageCount));
    }

    /// <summary>
    /// A negative expected value marks the tie row. For that row, only the total of one point is
    /// checked, since either side may take it.
    /// </summary>
    [Theory]
    [InlineData(2, 0, 1, 0)]
    [InlineData(0, 2, 0, 1)]
    [InlineData(1, 1, -1, -1)]
    public void At_time_up_the_side_with_fewer_actions_this_round_loses_and_a_tie_is_a_coin_flip(int playerActions, int enemyActions, int p1, int p2)
    {
        // A leftover count of 10 would hand the player a win in the (0, 2) row if it were counted.
        // That row passing shows only this round's actions count.
        PlayerHand.JudgeCountP = 10;
        Enter("Main");
        var enemy = Opponent;
        // With its script disabled, the opponent acts only through the PushAvoidBtn calls below.
        enemy.enabled = false;
        Wait(3);
        for (int i = 0; i < playerActions; i++) { Tap("DogBtn"); Wait(1); }
        for (int i = 0; i < enemyActions; i++) { enemy.PushAvoidBtn(); Wait(1); }
        Assert.True(Until(() => Shown("TimeUpText"), 30));
        Assert.True(Until(() => global::Main.player1Point + global::Main.player2Point > 0, 5));
        if (p1 < 0) Assert.Equal(1, global::Main.player1Point + global::Main.player2Point);
        else Assert.Equal((p1, p2), (global::Main.player1Point, global::Main.player2Point));
    }

    [Fact]
    public void A_strike_into_the_opponents_opening_is_a_counter_and_pushes_further()
    {
        // Entering first with fighter 3 and then with fighter 0 shows that the attack power is
        // reset for fighter 0, not kept from 3.
        PlayerSelect.selectedPlayer = 3;
        Enter("Main");
        PlayerSelect.selectedPlayer = 0;
        Enter("Main");
        Assert.Equal(1f, PlayerHand.atkPower);
        var enemy = Opponent;
        enemy.enabled = false;
        Wait(3);
        Tap("AtkBtn");
        Wait(0.35f);
        // Lean is measured as 360 minus the euler z, so a body tilted back 20 degrees reads 20.
        float normal = 360 - Tilt("EnemyBody");
        Assert.False(Shown("EnemyCounterText"));
        Wait(1);
        // The opponent starts an attack just before the player's strike, leaving the opening that
        // turns the strike into a counter.
        enemy.PushAtkBtn();
        Tap("AtkBtn");
        Wait(0.35f);
        Assert.True(Shown("EnemyCounterText"));
        Assert.True(360 - Tilt("EnemyBody") - normal > 15);
    }

    [Fact]
    public void Higher_difficulty_widens_the_opponents_limits_and_raises_its_power()
    {
        // At difficulty 1 the power is 0.875 and the limits are 24.9 and 334.95. At 5 they are
        // 1.5625, 37.5 and 320.1. The private limit fields are read by reflection, and each is
        // compared to three decimals.
        foreach (var (difficulty, power, left, right) in new[] { (1, 0.875f, 24.9f, 334.95f), (5, 1.5625f, 37.5f, 320.1f) })
        {
            EnemyHand.Difficulty = difficulty;
            Enter("Main");
            Assert.Equal(power, EnemyHand.atkPower, 3);
            Assert.Equal(left, Field<float>(Opponent, "leftRotate"), 3);
            Assert.Equal(right, Field<float>(Opponent, "rightRotate"), 3);
        }
    }

    [Fact]
    public void Pause_freezes_the_round_restart_resumes_it_and_exit_keeps_the_saved_run()
    {
        PlayerPrefs.SetInt("STAGECOUNT", 3);
        global::Main.stageCount = 3;
        global::Main.player1Point = 1;
        Enter("Main");
        Opponent.enabled = false;
        Wait(3);
        Tap("pauseBtn");
        // The count is captured at pause. Two seconds later it must be unchanged, with the time
        // scale at 0.
        string count = TextOf("countText");
        Wait(2);
        Assert.True(Shown("modalPanel"));
        Assert.Equal((count, 0f), (TextOf("countText"), Time.timeScale));
        Tap("ReStartBtn");
        Wait(2);
        Assert.NotEqual(count, TextOf("countText"));
        // An application pause opens the same pause modal as the button.
        Engine.Pause(true);
        Assert.True(Shown("modalPanel"));
        Engine.Pause(false);
        Tap("PreExitBtn", "ExitBtn");
        Wait(0.5f);
        Assert.Equal("Title", Engine.SceneName);
        // Exiting clears the match's points and round, but the saved stage stays at 3.
        Assert.Equal((0, 0, 3), (global::Main.player1Point, global::Main.roundCount, PlayerPrefs.GetInt("STAGECOUNT")));
        Tap("StoryBtn");
        // Because the run is still saved, Story asks whether to resume.
        Assert.True(Shown("modalPanel"));
    }

    [Fact]
    public void The_interstitial_is_shown_reloaded_after_closing_and_not_shown_once_destroyed()
    {
        Enter("Main");
        var ads = Find("InsteManager").GetComponent<InsteManager>();
        // Two shows then a destroy then a show print exactly twice. This means the ad is reloaded
        // after each close, and nothing shows after it is destroyed.
        ads.ShowInste();
        ads.ShowInste();
        ads.InsteDestroy();
        ads.ShowInste();
        Assert.Equal(2, Regex.Matches(Printed, "Interstitial ad 'android-interstitial' shown").Count);
        // Enter boots again, so the new platform selects the iOS ad unit.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Enter("Main");
        Find("InsteManager").GetComponent<InsteManager>().ShowInste();
        Assert.Contains("Interstitial ad 'ios-interstitial' shown", Printed);
    }

    [Fact]
    public void Confetti_falls_from_the_top_spinning_and_each_piece_removes_itself_off_screen()
    {
        Enter("Main");
        Find("Main").GetComponent<ConfettiManager>().StartCoroutine("Confetti");
        Wait(0.5f);
        var pieces = Engine.Objects.Where(o => o.name == "Kami(Clone)").ToList();
        Assert.NotEmpty(pieces);
        // After half a second, every piece is still within 5 units of the centre vertically.
        Assert.All(pieces, p => Assert.InRange(p.transform.position.y, -5f, 5f));
        Assert.Contains(pieces, p => p.transform.eulerAngles.z != 0);
        Wait(8);
        // Eight more seconds is enough for every piece to fall off screen and remove itself.
        Assert.Equal(0, Count("Kami(Clone)"));
    }
}
