/*
 * Registers each game scene with the engine as a builder that first clears the shared
 * name-to-object map, then creates the scene's objects through Obj, Txt, Img and Btn, each of them
 * recorded under its name. It ends by calling Wire on the scripts, so their public fields pick up
 * those recorded objects by name. Wire reads only what `built` holds when it runs, so a script
 * must be wired after every object its fields name has been built. Battle, Fighter and Hand are
 * shared by the story, VS and tutorial fight scenes, and the three differ mostly in the scripts
 * they attach and in how the win icons are split.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's scenes, built in code. Objects are named after the script fields they fill, and
/// Wire fills a script's public fields from them as the scene's inspector would; missing art,
/// sounds and fonts are blank placeholders named after their field.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Maps a name to the object last built under it in the current scene. A repeated name
    /// overwrites the earlier entry, so Wire only ever sees the latest object of that name.
    /// </summary>
    static readonly Dictionary<string, GameObject> built = new Dictionary<string, GameObject>();

    public static void Register()
    {
        Scene("PreLoad", PreLoadScene);
        Scene("Title", TitleScene);
        Scene("PlayerSelect", PlayerSelectScene);
        Scene("DifficultySelect", DifficultySelectScene);
        Scene("Tutorial", TutorialScene);
        Scene("Hub", HubScene);
        Scene("Main", MainScene);
        Scene("VSMode", VSModeScene);
    }

    /// <summary>
    /// Clearing before each build keeps one scene's names out of the next scene's wiring; Title and
    /// PlayerSelect, for example, both build a CoinText.
    /// </summary>
    static void Scene(string name, Action build) => Engine.RegisterScene(name, () => { built.Clear(); build(); });

    static GameObject Obj(string name, GameObject parent = null, bool active = true, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        // With no parent, `parent?.transform` is null and the object sits at the scene root.
        go.transform.parent = parent?.transform;
        // The position is local, so x and y are offsets from the parent, as with the pins laid
        // along stageRoad.
        go.transform.localPosition = new Vector3(x, y, 0);
        go.SetActive(active);
        // Inactive objects are recorded too, so hidden panels and texts can still fill a script's
        // fields.
        built[name] = go;
        return go;
    }

    static GameObject Txt(string name, string text, GameObject parent = null, bool active = true)
    {
        var go = Obj(name, parent, active);
        go.AddComponent<Text>().text = text;
        return go;
    }

    static GameObject Img(string name, GameObject parent = null, bool active = true, float x = 0, float y = 0)
    {
        var go = Obj(name, parent, active, x, y);
        go.AddComponent<Image>().sprite = new Sprite(name);
        return go;
    }

    static GameObject Btn(string name, Action onClick, GameObject parent = null, bool active = true, bool enabled = true, float x = 0, float y = 0)
    {
        var go = Img(name, parent, active, x, y);
        var button = go.AddComponent<Button>();
        button.onClick = onClick;
        // Being enabled is separate from being active: a button built with enabled false is still
        // shown, and DifficultySelect's Start disables locked levels the same way.
        button.enabled = enabled;
        return go;
    }

    /// <summary>
    /// Always nine sprites, named field[0] to field[8].
    /// </summary>
    static Sprite[] Sprites(string field) => Enumerable.Range(0, 9).Select(i => new Sprite(field + "[" + i + "]")).ToArray();

    /// <summary>Public fields left empty are filled: given values first, then objects named after the field (name0, name1, … for arrays), then placeholders.</summary>
    static T Wire<T>(T script, params (string field, object value)[] given) where T : Component
    {
        foreach (var f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // When no pair matches, FirstOrDefault returns (null, null), so `g.field != null`
            // tells "not given" apart from "given". A pair given with a null value still wins and
            // sets the field to null.
            var g = given.FirstOrDefault(p => p.field == f.Name);
            // Arrays take name0, name1 and so on up to the first missing index, and read at most
            // nine. Main's winWrap gets 4 objects and DifficultySelect's difficultyBtn gets 5. A
            // GameObject field whose name was never built is set to null. Fields of any other type
            // are written back with their current value.
            object v = g.field != null ? g.value
                : f.FieldType == typeof(GameObject) ? built.GetValueOrDefault(f.Name)
                : f.FieldType == typeof(GameObject[]) ? Enumerable.Range(0, 9).Select(i => built.GetValueOrDefault(f.Name + i)).TakeWhile(o => o != null).ToArray()
                : f.FieldType == typeof(Sprite) ? new Sprite(f.Name)
                : f.FieldType == typeof(Sprite[]) ? Sprites(f.Name)
                : f.FieldType == typeof(AudioClip) ? new AudioClip(f.Name)
                : f.FieldType == typeof(Font) ? new Font(f.Name)
                : f.GetValue(script);
            f.SetValue(script, v);
        }
        return script;
    }

    static void PreLoadScene()
    {
        var preLoad = Obj("PreLoad");
        preLoad.AddComponent<PreLoad>();
        // Only HomeBGM starts enabled; Main.Start later finds all three sources by name and
        // switches them for battle.
        foreach (var bgm in new[] { "HomeBGM", "BattleBGM1", "BattleBGM2" })
            Obj(bgm, preLoad).AddComponent<AudioSource>().enabled = bgm == "HomeBGM";
    }

    static void TitleScene()
    {
        var ob = Obj("Title");
        var title = ob.AddComponent<Title>();
        var coin = ob.AddComponent<GetCoinManager>();
        ob.AddComponent<AudioSource>();
        Img("Logo").AddComponent<LocalizeImg>();
        Txt("CoinText", "");
        Btn("GetCoinBtn", coin.ShowRewardedAd).AddComponent<Animator>();
        Txt("GetCoinText", "");
        Txt("PlusCoinText", "", active: false);
        var story = Btn("StoryBtn", title.PushStoryModeBtn);
        Txt("StoryLabel", "Story", story).AddComponent<LocalizeUGUIText>().japaneseText = "ストーリー";
        Btn("VSBtn", title.PushVSBtn);
        Txt("UnlockVSText", "Clear the tutorial to unlock VS", active: false);
        Btn("howToBtn", title.PushHowToBtn);
        // The howToModal parent is built inline and still recorded, so Title can find it by name.
        // The close keys are 0 for the resume modal, 1 for the review modal and 2 for this one.
        Btn("CloseHowToBtn", () => title.PushModalCloseBtn(2), Obj("howToModal", active: false));
        var resume = Obj("modalPanel", active: false);
        Txt("ResumeText", "Continue your story?", resume);
        Btn("YesBtn", title.PushModalYesBtn, resume);
        Btn("NoBtn", title.PushModalNoBtn, resume);
        Btn("CloseResumeBtn", () => title.PushModalCloseBtn(0), resume);
        var review = Obj("reviewModal", active: false);
        Btn("ReviewBtn", title.PushReviewBtn, review);
        Btn("CloseReviewBtn", () => title.PushModalCloseBtn(1), review);
        Btn("DebugDeleteBtn", () => title.DebugBtn(0));
        Btn("DebugAddBtn", () => title.DebugBtn(1));

        var ad = Obj("MyAppAd").AddComponent<MyAppAd>();
        var promo = Obj("PromoModal", active: false);
        var promoImg = Obj("RawImg", promo);
        promoImg.AddComponent<RawImage>();
        promoImg.AddComponent<Button>().onClick = ad.PushMyAppAd;
        Btn("ClosePromoBtn", ad.PushCloseBtn, promo);
        for (int i = 0; i < 2; i++)
        {
            // The copy is needed because the loop variable is shared across iterations: without it
            // both lambdas would read i after the loop ends and pass 2.
            int key = i;
            var icon = Obj("IconRawImg" + i, active: false);
            icon.AddComponent<RawImage>();
            icon.AddComponent<Button>().onClick = () => ad.PushMyAppIconAd(key);
        }

        // Names match case-sensitively, so the pair is what fills MyAppAd's ModalPanel field with
        // PromoModal; the resume panel named modalPanel does not match it.
        Wire(title); Wire(coin); Wire(ad, ("ModalPanel", promo));
        Wire(built["Logo"].GetComponent<LocalizeImg>());
        var label = Wire(built["StoryLabel"].GetComponent<LocalizeUGUIText>());
        label.japaneseFontSize = 40;
        label.japaneseLineSpacing = 1.2f;
    }

    /// <summary>The PlayerImg figure: foot → body → zyouwan → zenwan → hand images.</summary>
    static GameObject Figure(string name, GameObject parent = null)
    {
        var foot = Img(name, parent);
        var body = Img(name + "Body", foot);
        var zyouwan = Img(name + "Zyouwan", body);
        var zenwan = Img(name + "Zenwan", zyouwan);
        // The hand image is built inside the argument list, so it exists before Wire runs on
        // PlayerImg.
        Wire(foot.AddComponent<PlayerImg>(), ("body", body), ("zyouwan", zyouwan), ("zenwan", zenwan), ("hand", Img(name + "Hand", zenwan)));
        return foot;
    }

    static void PlayerSelectScene()
    {
        var select = Obj("PlayerSelect").AddComponent<PlayerSelect>();
        Txt("TitleText", "Select your fighter");
        Txt("CoinText", "");
        for (int i = 0; i < 8; i++)
        {
            int n = i;
            // The icons form a four-by-two grid. Integer division puts icons 0 to 3 at y 2 and
            // icons 4 to 7 at y 0.8; for example, i = 5 gives x -0.5 and y 0.8.
            float x = i % 4 - 1.5f, y = 2 - i / 4 * 1.2f;
            Btn("playerIcon" + i, () => select.PlayerBtn(n), enabled: i == 0, x: x, y: y).AddComponent<Animator>();
            // Lock icon i - 1 sits on icon i, so playerLockIcon0 covers playerIcon1 and calls
            // LockPlayerBtn(1). Icon 0 has no lock and is the only icon enabled.
            if (i > 0) Btn("playerLockIcon" + (i - 1), () => select.LockPlayerBtn(n), x: x, y: y);
        }
        Img("redWrap");
        Img("blueWrap");
        Img("whiteWrap", active: false);
        Txt("PleaseSelectText", "Please select a fighter");
        var data = Obj("PlayerData", active: false);
        Txt("PlayerNameText", "", data);
        Figure("PlayerImgOb", data);
        Img("DataDetailOb", data);
        var modal = Obj("ModalPanel", active: false);
        Txt("ModalTitle", "", modal);
        Txt("ModalText", "", modal);
        Txt("NGText", "Not enough coins", modal, active: false);
        Btn("OKBtn", select.ModalOKBtn, modal);
        Btn("CancelBtn", select.ModalNGBtn, modal);
        Btn("BackBtn", select.BackBtn);
        Wire(select);
    }

    static void DifficultySelectScene()
    {
        var select = Obj("DifficultySelect").AddComponent<DifficultySelect>();
        Txt("DifficultyText", "Select the difficulty");
        for (int level = 1; level <= 5; level++)
        {
            int n = level;
            // The buttons are named 0 to 4 but pass levels 1 to 5, matching DifficultySelect's
            // rule that button i is level i + 1.
            Btn("difficultyBtn" + (level - 1), () => select.PushDifficultyBtn(n));
        }
        Wire(select);
    }

    static void HubScene()
    {
        var hub = Obj("Hub").AddComponent<Hub>();
        Txt("stageText", "");
        var road = Img("stageRoad", active: false);
        // The pins run from x -2.1 to 2.1 in steps of 0.6 (i = 7 gives 2.1), one unit above
        // stageRoad's origin.
        for (int i = 0; i < 8; i++) Obj("pinPos" + i, road, x: -2.1f + 0.6f * i, y: 1);
        Img("pin", active: false, y: 1.5f);
        Txt("exCountText", "", active: false);
        Img("exStageRoad", active: false);
        Figure("PlayerImgOb1");
        Figure("PlayerImgOb2");
        Txt("Player1Name", "");
        Txt("Player2Name", "");
        Img("EXFilter");
        Wire(hub);
    }

    /// <summary>
    /// A fighter: root → foot → body → zyouwan → zenwan → hand, the arm in its rest pose (side 1
    /// faces right, -1 faces left). The two shoulders stand 2.6 apart, so the hands meet only when
    /// one reaches out.
    /// </summary>
    static GameObject[] Fighter(string who, string handName, GameObject stage, int side)
    {
        var root = Obj(who, stage, x: -1.3f * side);
        var foot = Part(who + "Foot", root, 0, 0);
        var body = Part(who + "Body", foot, 0.6f, 0);
        var zyouwan = Part(who + "Zyouwan", body, 0.8f, 15 * side);
        var zenwan = Part(who + "Zenwan", zyouwan, -1, 145 * side);
        var hand = Part(handName, zenwan, -1, 20 * side);
        // The hand is the only part given a collider and a sound source.
        hand.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.7f);
        hand.AddComponent<AudioSource>();
        return new[] { root, foot, body, zyouwan, zenwan, hand };
    }

    static GameObject Part(string name, GameObject parent, float y, float z)
    {
        var go = Obj(name, parent, y: y);
        go.transform.localEulerAngles = new Vector3(0, 0, z);
        go.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
        return go;
    }

    /// <summary>
    /// The given pairs come before the defaults, and Wire takes the first match, so a caller can
    /// override any default part. The counter text is built here and named after the root, for
    /// example PlayerCounterText, so two fighters never share one.
    /// </summary>
    static T Hand<T>(GameObject[] parts, params (string, object)[] given) where T : Component, new() =>
        Wire(parts[5].AddComponent<T>(), given.Concat(new (string, object)[] {
            ("player", parts[0]), ("foot", parts[1]), ("body", parts[2]), ("zyouwan", parts[3]), ("zenwan", parts[4]),
            ("counterText", Txt(parts[0].name + "CounterText", "Counter!", active: false)) }).ToArray());

    static GameObject Piece<T>(string name) where T : Component, new()
    {
        var go = Img(name);
        go.AddComponent<T>();
        return go.ToAsset();
    }

    static void Fireworks()
    {
        // Each firework piece's DestroyObj timer is set to 1.5 before use.
        for (int i = 0; i < 3; i++) Piece<DestroyObj>("Hanabi" + i).GetComponent<DestroyObj>().timer = 1.5f;
    }

    /// <summary>The battle scenes' texts, HUD, buttons and modals, named after VSMain's and Main's fields.</summary>
    static void Battle(int wins, Action pause, Action restart, Action preExit, Action exit)
    {
        foreach (var (name, text) in new[] { ("roundText", "Round"), ("fightText", "Fight!"), ("stageClearText", "Stage Clear!"),
            ("gameOverText", "Game Over"), ("TimeUpText", "Time Up!"), ("JudgeText", "Judge"), ("timeScoreText", ""),
            ("teqScoreText", ""), ("scoreText", ""), ("p1WinnerText", "Player 1 wins"), ("p2WinnerText", "Player 2 wins") })
            Txt(name, text, active: false);
        Txt("countText", "30", Obj("countWrap", active: false));
        // wins is the number of win icons: 4 in Main (two per side) and 6 in VS (three per side).
        for (int i = 0; i < wins; i++) Img("winWrap" + i, active: false);
        Btn("pauseBtn", pause, active: false);
        Obj("gameBtns");
        var modal = Obj("modalPanel", active: false);
        Btn("ReStartBtn", restart, modal);
        Btn("PreExitBtn", preExit, modal);
        var caution = Obj("cautionModalPanel", active: false);
        Btn("ExitBtn", exit, caution);
        // Cancel calls the restart handler, which closes both panels and resumes the match.
        Btn("CancelBtn", restart, caution);
    }

    static void MainScene()
    {
        var ob = Obj("Main");
        var main = ob.AddComponent<Main>();
        // Battle must run before the Hand calls below, since they index built["winWrap2"] and the
        // like directly and would throw if those were missing.
        Battle(4, main.PushPauseBtn, main.PushReStartBtn, main.PushPreExitBtn, main.PushExitBtn);
        ob.AddComponent<AudioSource>();
        Wire(ob.AddComponent<ConfettiManager>(), ("confetti", Piece<Kami>("Kami")));
        // These ids are strings, which Wire otherwise leaves as they are, so they must be given.
        Wire(Obj("InsteManager").AddComponent<InsteManager>(), ("Android_Interstitial", "android-interstitial"), ("ios_Interstitial", "ios-interstitial"));
        Obj("aud").AddComponent<AudioSource>();
        var stage = Obj("Stage");
        var p = Fighter("Player", "Phand", stage, 1);
        var e = Fighter("Enemy", "Ehand", stage, -1);
        // The player's hand is given the opponent's icons 2 and 3, while Main's own winWrap field
        // gets all four when Main is wired below.
        var ph = Hand<PlayerHand>(p, ("MainObject", ob),
            ("p2WinIcon", new[] { built["winWrap2"], built["winWrap3"] }));
        Hand<EnemyHand>(e, ("MainObject", ob),
            ("p1WinIcon", new[] { built["winWrap0"], built["winWrap1"] }), ("playerBody", p[2]));
        // These buttons are built only after the hands, because their click delegates bind to the
        // player hand's methods. They sit under gameBtns, which Main hides once the match ends.
        Btn("AtkBtn", ph.PushAtkBtn, built["gameBtns"]);
        Btn("DogBtn", ph.PushAvoidBtn, built["gameBtns"]);
        Wire(main);
    }

    static void VSModeScene()
    {
        var ob = Obj("VSMain");
        var vs = ob.AddComponent<VSMain>();
        Battle(6, vs.PushPauseBtn, vs.PushReStartBtn, vs.PushPreExitBtn, vs.PushExitBtn);
        ob.AddComponent<AudioSource>();
        Wire(ob.AddComponent<ConfettiManager>(), ("confetti", Piece<VSKami>("VSKami")));
        Fireworks();
        Img("dodais");
        Img("blackPanel", active: false);
        // The whole stage is turned 90°: player 1 below, player 2 above, for two players on one phone.
        var stage = Obj("Stage");
        // The fighters are children of Stage, so they inherit the 90° turn.
        stage.transform.localEulerAngles = new Vector3(0, 0, 90);
        var p = Fighter("Player1", "Phand", stage, 1);
        var e = Fighter("Player2", "Ehand", stage, -1);
        // winWrap 0, 1 and 4 are player 1's points; 2, 3 and 5 player 2's.
        var ph = Hand<VSPlayerHand>(p, ("MainObject", ob),
            ("p2WinIcon", new[] { built["winWrap2"], built["winWrap3"], built["winWrap5"] }));
        var eh = Hand<VSEnemyHand>(e, ("MainObject", ob),
            ("p1WinIcon", new[] { built["winWrap0"], built["winWrap1"], built["winWrap4"] }));
        Btn("P1AtkBtn", ph.PushAtkBtn, built["gameBtns"]);
        Btn("P1DogBtn", ph.PushAvoidBtn, built["gameBtns"]);
        Btn("P2AtkBtn", eh.PushAtkBtn, built["gameBtns"]);
        Btn("P2DogBtn", eh.PushAvoidBtn, built["gameBtns"]);
        // Only player 1's root is given; VSMain's winWrap field still picks up winWrap0 to
        // winWrap5.
        Wire(vs, ("player", p[0]));
    }

    static void TutorialScene()
    {
        var tutorial = Obj("Tutorial").AddComponent<Tutorial>();
        Txt("TitleText", "Tutorial 1/3");
        Txt("TutoText", "Push your opponent over with the attack button!");
        Txt("AtkTapIcon", "Tap!", active: false);
        Txt("DogTapIcon", "Tap!", active: false);
        Obj("TutoWrap", active: false);
        // The start button begins both hidden and disabled.
        Btn("GameStartBtn", tutorial.GameStart, active: false, enabled: false);
        Fireworks();
        var stage = Obj("Stage");
        var p = Fighter("Player", "Phand", stage, 1);
        var e = Fighter("Enemy", "Ehand", stage, -1);
        // The tutorial player hand is given the enemy's hand object, parts[5].
        var ph = Hand<TutoPlayerHand>(p, ("enemyhand", e[5]));
        Hand<TutoEnemyHand>(e);
        // The tutorial has no gameBtns, so these buttons sit at the root and start disabled.
        Btn("AtkBtn", ph.PushAtkBtn, enabled: false);
        Btn("DogBtn", ph.PushAvoidBtn, enabled: false);
        Wire(tutorial);
    }
}
