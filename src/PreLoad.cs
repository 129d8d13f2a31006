using UnityEngine;
using UnityEngine.SceneManagement;
using System;

/// <summary>
/// Boot object kept across scenes; it credits the time spent away to the coin timer and records the
/// time on each pause.
/// </summary>
public class PreLoad : MonoBehaviour {

	// Use this for initialization
	void Start () {
		DontDestroyOnLoad (this);
		// With no saved time the default is now, so the first launch credits zero seconds.
		string timeStr = PlayerPrefs.GetString ("LASTTIME", DateTime.Now.ToString ());
		DateTime lastTime = DateTime.Parse (timeStr);
		TimeSpan elapsTime = DateTime.Now - lastTime;
		double elapsSec = elapsTime.TotalSeconds;
		// Lowers the remaining wait by the seconds away; e.g. 90 s left and 60 s away leaves 30 s.
		GetCoinManager.keikaTime -= (float)elapsSec;
		SceneManager.LoadScene ("Title");
		
	}

	// Update is called once per frame
	void Update () {
		
	}

	void OnApplicationPause (bool pauseStatus) {
		if (pauseStatus) {//停止
			DateTime d = DateTime.Now;
			// Saved as local-format text and read back with DateTime.Parse, so save and load must
			// use the same culture.
			PlayerPrefs.SetString ("LASTTIME", d.ToString ());//時間保存
		} else {//再開
		}
	}
}
