/*
 * Tests two-player VS matches, which are kept in VSMain's statics and the VS hands. Points are
 * scored through Fight on each side's attack button. Each test starts with fromScene set to 1,
 * after the base constructor has zeroed it.
 */
using UnityEngine;
using Xunit;

public class VSTests : GameTest
{
    public VSTests() { PlayerSelect.fromScene = 1; }

    [Fact]
    public void The_first_to_three_points_wins_with_confetti_then_fighter_select_opens()
    {
        Enter("VSMode");
        Assert.True(Fight("P1AtkBtn", () => VSMain.player1Point == 1, 30));
        Assert.True(Until(() => VSMain.roundCount == 2, 5));
        Assert.True(Fight("P2AtkBtn", () => VSMain.player2Point == 1, 30));
        Assert.True(Fight("P1AtkBtn", () => Shown("stageClearText"), 60));
        // Player 1 scores, then player 2 scores, then player 1 runs on to three points. That gives
        // 3 to 1.
        Assert.Equal((3, 1), (VSMain.player1Point, VSMain.player2Point));
        Wait(1);
        Assert.True(Count("VSKami(Clone)") > 0);
        Assert.True(Until(() => Engine.SceneName == "PlayerSelect", 5));
        // The points and round count are cleared before fighter select opens.
        Assert.Equal((0, 0, 0), (VSMain.player1Point, VSMain.player2Point, VSMain.roundCount));
    }

    [Fact]
    public void A_time_up_is_judged_on_the_rounds_own_actions_only()
    {
        // A leftover count of 10 for player 1 would win the time-up if it were counted. Player 2's
        // single dodge winning shows it is ignored.
        VSPlayerHand.JudgeCountP = 10;
        Enter("VSMode");
        Wait(3);
        Tap("P2DogBtn");
        Assert.True(Until(() => VSMain.player1Point + VSMain.player2Point > 0, 40));
        Assert.Equal((0, 1), (VSMain.player1Point, VSMain.player2Point));
    }

    [Fact]
    public void Leaving_a_match_clears_its_points_so_the_next_opens_at_round_1()
    {
        VSMain.player1Point = 2;
        VSMain.player2Point = 1;
        VSMain.roundCount = 3;
        // Fighter 3 is used for both sides, then fighter 0 on re-entry. This checks that the
        // attack powers go back to 1.
        PlayerSelect.selectedP1Num = PlayerSelect.selectedP2Num = 3;
        Enter("VSMode");
        Wait(3);
        Tap("pauseBtn", "PreExitBtn", "ExitBtn");
        Wait(0.5f);
        Assert.Equal("Title", Engine.SceneName);
        Assert.Equal((0, 0, 0), (VSMain.player1Point, VSMain.player2Point, VSMain.roundCount));
        PlayerSelect.selectedP1Num = PlayerSelect.selectedP2Num = 0;
        Enter("VSMode");
        Assert.Equal((1f, 1f), (VSPlayerHand.atkPower, VSEnemyHand.atkPower));
    }
}
