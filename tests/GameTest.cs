using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh: no objects, no saved data, the scripts' statics at their
/// launch values, a seeded Random, and the game's printing captured.
/// </summary>
public abstract class GameTest
{
    readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Application.systemLanguage = SystemLanguage.English;
        Application.version = "1.0";
        Application.platform = RuntimePlatform.Android;
        UnityEngine.Random.InitState(7);
        global::Main.stageCount = 1;
        global::Main.score = global::Main.stageTimeScore = global::Main.stageTeqScore = 0;
        global::Main.player1Point = global::Main.player2Point = global::Main.roundCount = 0;
        VSMain.player1Point = VSMain.player2Point = VSMain.roundCount = 0;
        VSPlayerHand.JudgeCountP = VSEnemyHand.JudgeCountE = 0;
        PlayerHand.atkPower = EnemyHand.atkPower = VSPlayerHand.atkPower = VSEnemyHand.atkPower = 1f;
        PlayerHand.attacking = EnemyHand.attacking = VSPlayerHand.attacking = VSEnemyHand.attacking = false;
        PlayerSelect.fromScene = PlayerSelect.selectedPlayer = PlayerSelect.selectedP1Num = PlayerSelect.selectedP2Num = 0;
        SetStatic(typeof(PlayerSelect), "p1SelectedFlag", false);
        SetStatic(typeof(MyAppAd), "OpenedAdFlag", false);
        Tutorial.TutoCount = 0;
        EnemyHand.Difficulty = 4;
        GetCoinManager.keikaTime = 180f;
        GetCoinManager.outTime = 0;
        // Nothing listens there: the ad server is unreachable unless a test starts it.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:9");
        Console.SetOut(output);
    }

    static void SetStatic(Type type, string field, object value) =>
        type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);

    protected static T Field<T>(object script, string field) =>
        (T)script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(script);

    /// <summary>What the game printed so far.</summary>
    protected string Printed => output.ToString();

    protected static void Boot()
    {
        Program.Boot();
        Wait(1);
    }

    /// <summary>Boots, then opens a scene as the previous scene's button would, and runs its first frame.</summary>
    protected static void Enter(string scene)
    {
        Boot();
        SceneManager.LoadScene(scene);
        Engine.Step();
        Engine.Step();
    }

    protected static void Wait(float seconds) => Engine.Run(seconds);

    protected static void Tap(params string[] names)
    {
        foreach (var name in names) Assert.Equal("", Program.Command("tap " + name));
    }

    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static bool Shown(string name) => GameObject.Find(name) != null;
    protected static string TextOf(string name) => GameObject.Find(name).GetComponent<Text>().text;
    protected static bool Tappable(string name) => GameObject.Find(name)?.GetComponent<Button>().isActiveAndEnabled == true;
    protected static int Count(string name) => Engine.Objects.Count(o => o.name == name);
    protected static float Tilt(string body) => GameObject.Find(body).transform.localEulerAngles.z;
    protected static string Sprite(string name) =>
        (GameObject.Find(name).GetComponent<Image>()?.sprite ?? GameObject.Find(name).GetComponent<SpriteRenderer>().sprite).name;

    /// <summary>Runs frames until the condition holds, at most the given seconds of game time.</summary>
    protected static bool Until(Func<bool> condition, float seconds)
    {
        for (int i = 0; i < seconds * 60; i++)
        {
            if (condition()) return true;
            Engine.Step();
        }
        return condition();
    }

    /// <summary>Taps the button every 0.4 s while it is there, until the condition holds.</summary>
    protected static bool Fight(string button, Func<bool> until, float seconds)
    {
        int frame = 0;
        return Until(() =>
        {
            if (frame++ % 24 == 0 && Tappable(button)) Tap(button);
            return until();
        }, seconds);
    }
}
