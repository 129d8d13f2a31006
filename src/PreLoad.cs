using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Globalization;

/// <summary>
/// Boot object kept across scenes; it credits the time spent away to the coin timer and records the
/// time on each pause.
/// </summary>
public class PreLoad : MonoBehaviour {

	// Use this for initialization
	void Start () {
		DontDestroyOnLoad (this);
		// With no saved time (or one that does not read) the time is now, so the launch credits
		// zero seconds.
		string timeStr = PlayerPrefs.GetString ("LASTTIME", DateTime.Now.ToString ());
		DateTime lastTime;
		if (!DateTime.TryParse (timeStr, CultureInfo.InvariantCulture, DateTimeStyles.None, out lastTime)) {
			lastTime = DateTime.Now;
		}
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
			// Saved in the invariant culture's format, so a change of device language between a
			// pause and the next launch still reads it back.
			PlayerPrefs.SetString ("LASTTIME", d.ToString (CultureInfo.InvariantCulture));//時間保存
		} else {//再開
		}
	}
}
