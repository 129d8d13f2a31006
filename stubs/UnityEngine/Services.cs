// Stand-ins for the Unity engine's scene loading, its ads service (Unity Ads: always ready once
// initialized, every video watched to the end) and the SocialPlatforms namespace that a script
// only imports.
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene is built at the end of the frame; all not kept by DontDestroyOnLoad goes.</summary>
        public static void LoadScene(string sceneName) => Engine.RequestLoad(sceneName);
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool initialized;
        public static void Initialize(string gameId, bool testMode) { initialized = true; }
        public static bool IsReady(string placementId) => initialized;

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Video ad '" + placementId + "' shown");
            options.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    // Only imported by a script; a namespace needs a type to exist.
    internal static class Imported { }
}
