/*
 * Drives the ad feature end to end against a local ad server, which the game's HTTP requests reach
 * through the default proxy setting. The class starts that server once, and every test shares it.
 * The constructor then points the proxy at it for each test. Each test boots the game and polls
 * frames until the icons or the promo modal appear. Store links are checked through the "[url]
 * ..." lines in the captured output.
 */
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class AdTests : GameTest
{
    /// <summary>
    /// A static initializer runs once per class, so one server on one port serves every test here.
    /// </summary>
    static readonly int port = StartServer();

    static int StartServer()
    {
        // Port 0 makes the OS pick a free port. It is read back and released so the ad server can
        // bind to it.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int free = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        AdServer.Start(free);
        return free;
    }

    public AdTests()
    {
        // The base constructor runs first and sets an unreachable proxy. This replaces it so
        // requests reach the local server.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
        PlayerPrefs.SetInt("TUTORIAL", 1);
    }

    /// <summary>
    /// The assertions below expect the texture name to equal the image URL it was loaded from.
    /// </summary>
    static string Texture(string name) => Find(name).GetComponent<RawImage>().texture.name;

    [Fact]
    public void Icons_and_one_promo_a_launch_open_their_store_pages()
    {
        Boot();
        // Until polls at 60 frames per second, so 30 seconds allows up to 1800 frames for the
        // download and the UI to finish.
        Assert.True(Until(() => Shown("IconRawImg1") && Shown("PromoModal"), 30));
        Assert.Equal("http://ads.example/myAppAd/img/promo.png", Texture("RawImg"));
        Tap("IconRawImg1");
        Assert.Contains("[url] https://apps.example/android/icon-app-1\n", Printed);
        Tap("RawImg");
        Assert.Contains("[url] https://apps.example/android/promo-app\n", Printed);
        // Tapping the promo image both opens its store page and closes the modal.
        Assert.False(Shown("PromoModal"));
        SceneManager.LoadScene("Title");
        Assert.True(Until(() => Shown("IconRawImg1"), 30));
        // A second of frames gives the promo time to appear if it would. The check below then
        // shows it appears only once per launch.
        Wait(1);
        Assert.False(Shown("PromoModal"));
    }

    [Fact]
    public void On_iOS_the_ads_open_their_iOS_store_pages()
    {
        // The platform must be set before Boot, because the ad links are resolved for the platform
        // in use.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Boot();
        Assert.True(Until(() => Shown("IconRawImg0") && Shown("PromoModal"), 30));
        Tap("IconRawImg0", "RawImg");
        // The two taps run in order, so both URLs appear back to back.
        Assert.Contains("[url] https://apps.example/ios/icon-app-0\n[url] https://apps.example/ios/promo-app\n", Printed);
    }

    [Fact]
    public void Japanese_systems_get_the_Japanese_promo()
    {
        Application.systemLanguage = SystemLanguage.Japanese;
        Boot();
        Assert.True(Until(() => Shown("PromoModal"), 30));
        Assert.Equal("http://ads.example/myAppAd/img/promo_ja.png", Texture("RawImg"));
    }

    [Fact]
    public void No_icons_while_the_server_names_this_version_as_under_review()
    {
        // The promo still shows for this version. Only the icons are withheld.
        Application.version = "0.9";
        Boot();
        Assert.True(Until(() => Shown("PromoModal"), 30));
        // A real-time sleep lets the background response arrive. A few frames then let any icon it
        // would create appear before the negative check.
        System.Threading.Thread.Sleep(500);
        Wait(0.1f);
        Assert.False(Shown("IconRawImg0") || Shown("IconRawImg1"));
    }

    [Fact]
    public void An_unreachable_server_costs_no_promo_and_the_title_goes_on()
    {
        // This puts back the unreachable proxy that the constructor replaced.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:9");
        Boot();
        Wait(3);
        Assert.False(Shown("IconRawImg0") || Shown("PromoModal"));
        // With a fresh save and no stored run, Story goes straight to fighter select.
        Tap("StoryBtn");
        Wait(0.5f);
        Assert.Equal("PlayerSelect", Engine.SceneName);
    }
}
