/*
 * When the system language is Japanese, Start swaps this Image's sprite for ImageJP and resizes it
 * to that sprite's native size. Otherwise the sprite set in the Inspector stays.
 */
using UnityEngine;
using UnityEngine.UI;
 
public class LocalizeImg : MonoBehaviour
{
	public Sprite ImageJP;

    void Start()
    {
        if (Application.systemLanguage.ToString() == "Japanese")
        {
            Image imgComp = this.gameObject.GetComponent<Image>();
            imgComp.sprite = ImageJP;
            imgComp.SetNativeSize();
        }
    }

    void Update()
    {
    }
}
 
//使い方は簡単
//LocalizeImg.csをアタッチしたい画像にD&Dするだけ
//Inspector上で、日本語用のTexture(.pngなど)を指定する
