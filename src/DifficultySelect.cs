using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Five difficulty levels. CLEAREDDIF is the highest level whose story has been cleared, and the
/// levels up to one above it are open. The first story run goes through the tutorial.
/// </summary>
public class DifficultySelect : MonoBehaviour
{
    public GameObject[] difficultyBtn;

    void Start ()
    {
        // Button i is level i + 1.
        int clearedDif = PlayerPrefs.GetInt("CLEAREDDIF", 0);
        for(int i = clearedDif + 1; i < difficultyBtn.Length; i++)
        {
            difficultyBtn[i].GetComponent<Button>().enabled = false;
            difficultyBtn[i].GetComponent<Image>().color = new Color32(153, 153, 153, 255);
        }
    }

    public void PushDifficultyBtn(int level)
    {
        EnemyHand.Difficulty = level;
        if(PlayerPrefs.GetInt("TUTORIAL", 0) == 0)
        {
            FadeManager.Instance.LoadLevel("Tutorial", 0.2f);
        }
        else
        {
            FadeManager.Instance.LoadLevel("Hub", 0.2f);
        }
    }
}
