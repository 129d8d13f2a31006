/*
 * Walks the three tutorial lessons in order, each unlocking only its own button. The flag is
 * cleared during the lesson and set again at the end. Fireworks are spawned and removed, and the
 * start button then leads to the hub.
 */
using UnityEngine;
using Xunit;

public class TutorialTests : GameTest
{
    [Fact]
    public void The_tutorial_teaches_attack_dodge_and_counter_then_saves_the_flag_and_opens_the_hub()
    {
        Enter("Tutorial");
        Assert.False(Tappable("AtkBtn") || Tappable("DogBtn"));
        Wait(2.1f);
        // The dodge button stays locked while the attack lesson runs.
        Assert.False(Tappable("DogBtn"));
        Tap("AtkBtn");
        Wait(1);
        Tap("AtkBtn");
        Wait(4);
        Assert.Equal("Tutorial 2/3", TextOf("TitleText"));
        Assert.False(Tappable("AtkBtn"));
        Tap("DogBtn");
        Wait(1);
        Tap("DogBtn");
        Wait(4);
        Assert.Equal("Tutorial 3/3", TextOf("TitleText"));
        // The tutorial flag stays at 0 until the last lesson ends.
        Assert.Equal(0, PlayerPrefs.GetInt("TUTORIAL"));
        Tap("AtkBtn");
        Wait(0.3f);
        Assert.True(Shown("EnemyCounterText"));
        Wait(4);
        Assert.Equal("End of tutorial", TextOf("TitleText"));
        Assert.Equal(1, PlayerPrefs.GetInt("TUTORIAL"));
        Wait(1);
        Assert.True(Count("Hanabi0(Clone)") + Count("Hanabi1(Clone)") + Count("Hanabi2(Clone)") > 0);
        Wait(12);
        // Twelve seconds lets every firework clone remove itself.
        Assert.Equal(0, Count("Hanabi0(Clone)") + Count("Hanabi1(Clone)") + Count("Hanabi2(Clone)"));
        Tap("GameStartBtn");
        Wait(0.5f);
        Assert.Equal("Hub", Engine.SceneName);
    }
}
