// Stand-in for FadeManager (an outside scene-fading script): made on first use and kept across
// scenes; LoadLevel fades out over the interval, loads the scene, then fades back in.
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FadeManager : MonoBehaviour
{
    static FadeManager instance;
    string nextScene;
    float interval;
    /// <summary>0 clear, 1 black.</summary>
    float alpha;

    public static FadeManager Instance
    {
        get
        {
            if (instance == null || instance.destroyed)
            {
                var go = new GameObject("FadeManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<FadeManager>();
            }
            return instance;
        }
    }

    public void LoadLevel(string scene, float interval)
    {
        nextScene = scene;
        this.interval = interval;
        StartCoroutine("Fade");
    }

    IEnumerator Fade()
    {
        string scene = nextScene;
        float time = 0;
        for (; time < interval; time += Time.deltaTime)
        {
            alpha = time / interval;
            yield return null;
        }
        SceneManager.LoadScene(scene);
        for (; time > 0; time -= Time.deltaTime)
        {
            alpha = time / interval;
            yield return null;
        }
        alpha = 0;
    }
}
