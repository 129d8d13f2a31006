// Stand-in for BannerManager, the banner object of the mini-game launcher. When the game runs alone
// the object is absent, which every caller checks.
using UnityEngine;

public class BannerManager : MonoBehaviour
{
    public bool bannerShown;

    /// <summary>0 shows the banner, 1 hides it.</summary>
    public void BannerBtn(int key)
    {
        bannerShown = key == 0;
    }
}
