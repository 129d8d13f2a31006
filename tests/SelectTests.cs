/*
 * Drives fighter select in story and VS mode, fighter purchase, difficulty select and the hub that
 * leads into a battle. Unlocks are stored as UNLOCK keys, and coins as COIN. Each icon needs a
 * first tap to highlight it and a second tap to confirm or open the purchase modal. The tests
 * check scene names after short waits, because every confirm moves on after a transition.
 */
using UnityEngine;
using Xunit;

public class SelectTests : GameTest
{
    [Fact]
    public void Story_select_highlights_on_the_first_tap_and_confirms_on_the_second()
    {
        // UNLOCK3 opens playerIcon3. Buying playerLockIcon2 sets UNLOCK3 below, and
        // playerLockIcon6 maps to UNLOCK7, so each lock icon maps to the key one higher.
        PlayerPrefs.SetInt("UNLOCK3", 1);
        Boot();
        Tap("StoryBtn");
        Wait(0.5f);
        Tap("playerIcon3");
        // The first tap fills in the name, portrait and data sprites for fighter 3, and it hides
        // the prompt.
        Assert.Equal(("Paul", "footImg[3]", "dataDetail[3]"), (TextOf("PlayerNameText"), Sprite("PlayerImgOb"), Sprite("DataDetailOb")));
        Assert.False(Shown("PleaseSelectText"));
        Assert.True(Find("playerIcon3").GetComponent<Animator>().GetBool("SelectingAnim"));
        Wait(1);
        Assert.Equal("PlayerSelect", Engine.SceneName);
        Tap("playerIcon3");
        Wait(1);
        // The second tap on the same icon confirms fighter 3 and opens difficulty select.
        Assert.Equal(("DifficultySelect", 3), (Engine.SceneName, PlayerSelect.selectedPlayer));
    }

    [Fact]
    public void A_locked_fighter_is_bought_when_the_coins_cover_the_price()
    {
        // 2500 coins exactly covers Paul's price, so the purchase leaves 0.
        PlayerPrefs.SetInt("COIN", 2500);
        Boot();
        Tap("StoryBtn");
        Wait(0.5f);
        Assert.False(Tappable("playerIcon3"));
        Tap("playerLockIcon2");
        // The first tap on a lock only highlights it. The second tap opens the price modal.
        Assert.False(Shown("ModalPanel"));
        Tap("playerLockIcon2");
        Assert.Equal(("Paul", "2500/2500"), (TextOf("ModalTitle"), TextOf("ModalText")));
        Tap("OKBtn");
        Assert.False(Shown("ModalPanel") || Shown("playerLockIcon2"));
        Assert.True(Tappable("playerIcon3"));
        Assert.Equal((1, 0, "0"), (PlayerPrefs.GetInt("UNLOCK3"), PlayerPrefs.GetInt("COIN"), TextOf("CoinText")));
    }

    [Fact]
    public void Too_few_coins_show_the_NG_text_and_buy_nothing()
    {
        // 34999 is one coin short of the 35000 price.
        PlayerPrefs.SetInt("COIN", 34999);
        Boot();
        Tap("StoryBtn");
        Wait(0.5f);
        Tap("playerLockIcon6", "playerLockIcon6");
        Assert.Equal(("Alex", "34999/35000"), (TextOf("ModalTitle"), TextOf("ModalText")));
        Tap("OKBtn");
        Assert.True(Shown("NGText"));
        Assert.Equal((0, 34999), (PlayerPrefs.GetInt("UNLOCK7"), PlayerPrefs.GetInt("COIN")));
        Tap("CancelBtn");
        Assert.False(Shown("ModalPanel"));
    }

    [Fact]
    public void VS_select_takes_player_1_then_player_2_and_back_clears_player_1()
    {
        // The tutorial flag unlocks the VS button.
        PlayerPrefs.SetInt("TUTORIAL", 1);
        PlayerPrefs.SetInt("UNLOCK2", 1);
        Boot();
        Tap("VSBtn");
        Wait(0.5f);
        // VS select hides the last fighter's icon and lock.
        Assert.False(Shown("playerIcon7") || Shown("playerLockIcon6"));
        Tap("playerIcon2", "playerIcon2");
        Wait(0.6f);
        Assert.Equal("Player 2 Select", TextOf("TitleText"));
        Tap("BackBtn");
        // Going back and reopening VS must start again at Player 1.
        Wait(0.6f);
        Tap("VSBtn");
        Wait(0.5f);
        Assert.Equal("Player 1 Select", TextOf("TitleText"));
        Tap("playerIcon2", "playerIcon2");
        Wait(0.6f);
        Tap("playerIcon0", "playerIcon0");
        Wait(1);
        Assert.Equal(("Battle Stage", "Isaac", "Sho"), (TextOf("stageText"), TextOf("Player1Name"), TextOf("Player2Name")));
        Wait(2);
        // The VS intro shows the matchup, then opens the match after two more seconds.
        Assert.Equal("VSMode", Engine.SceneName);
    }

    [Fact]
    public void Only_the_first_level_is_open_at_first_and_the_first_run_goes_to_the_tutorial()
    {
        Enter("DifficultySelect");
        Assert.True(Tappable("difficultyBtn0"));
        Assert.False(Tappable("difficultyBtn1"));
        Tap("difficultyBtn0");
        Wait(0.5f);
        // Button 0 sets difficulty 1, one above the button's index. Without the tutorial flag, the
        // run goes to the tutorial first.
        Assert.Equal(("Tutorial", 1), (Engine.SceneName, EnemyHand.Difficulty));
    }

    [Fact]
    public void Levels_open_one_past_the_cleared_one_and_lead_to_the_hub_after_the_tutorial()
    {
        PlayerPrefs.SetInt("CLEAREDDIF", 2);
        PlayerPrefs.SetInt("TUTORIAL", 1);
        Enter("DifficultySelect");
        // With difficulty 2 cleared, buttons up to index 2 open, but not 3.
        Assert.True(Tappable("difficultyBtn2"));
        Assert.False(Tappable("difficultyBtn3"));
        Tap("difficultyBtn2");
        Wait(0.5f);
        // Button 2 gives difficulty 3, and with the tutorial done the run goes to the hub.
        Assert.Equal(("Hub", 3), (Engine.SceneName, EnemyHand.Difficulty));
    }

    [Theory]
    [InlineData(3, "Stage 3", "Isaac")]
    [InlineData(4, "Stage 4", "Terry")]
    [InlineData(7, "Final Stage", "Alex")]
    [InlineData(8, "Extra Stage", "Evil Sho")]
    public void The_hub_labels_the_stage_pins_it_and_skips_the_players_own_fighter(int stage, string label, string opponent)
    {
        PlayerSelect.selectedPlayer = 3;
        global::Main.stageCount = stage;
        Enter("Hub");
        Assert.Equal((label, "Paul", opponent), (TextOf("stageText"), TextOf("Player1Name"), TextOf("Player2Name")));
        // The pin sits on the marker for the stage's zero-based index, so stage 3 uses pinPos2.
        Assert.Equal(Find("pinPos" + (stage - 1)).transform.position.x, Find("pin").transform.position.x);
        // The EX filter covers the map on every stage except stage 8.
        Assert.Equal(stage != 8, Shown("EXFilter"));
        string opponentHand = Sprite("PlayerImgOb2Hand");
        Wait(2.5f);
        // The opponent hand shown at the hub is the one the battle's Ehand uses.
        Assert.Equal(("Main", opponentHand), (Engine.SceneName, Sprite("Ehand")));
    }
}
