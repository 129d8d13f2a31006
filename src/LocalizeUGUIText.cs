/*
 * When the system language is Japanese, Awake replaces this Text's content with japaneseText. The
 * font, size and line spacing are changed only when they are set, since a zero or null value keeps
 * the current setting.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizeUGUIText : MonoBehaviour
{

    [Multiline] public string japaneseText;
    public Font japaneseFont;
    public int japaneseFontSize;
    public float japaneseLineSpacing;

    /// <summary>
    /// Awake runs before any Start, so other scripts already read the localized text.
    /// </summary>
    void Awake()
    {
        Text myText = GetComponent<Text>();

        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            myText.text = japaneseText;
            if (japaneseFontSize != 0)
            {
                myText.fontSize = japaneseFontSize;
            }
            if (japaneseFont != null)
            {
                myText.font = japaneseFont;
            }
            if (japaneseLineSpacing != 0)
            {
                myText.lineSpacing = japaneseLineSpacing;
            }
        }
    }
}
