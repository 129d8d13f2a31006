/*
 * Sets the five UI Image sprites of a figure: this object as foot, then body, zyouwan, zenwan and
 * hand.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerImg : MonoBehaviour
{
    public GameObject body;
    public GameObject zyouwan;
    public GameObject zenwan;
    public GameObject hand;
    public Sprite[] footImg;
    public Sprite[] bodyImg;
    public Sprite[] zyouwanImg;
    public Sprite[] zenwanImg;
    public Sprite[] handImg;

    /// <summary>
    /// key indexes all five arrays, so each needs an entry there.
    /// </summary>
    public void ChangeImg(int key)
    {
        GetComponent<Image>().sprite = footImg[key];
        body.GetComponent<Image>().sprite = bodyImg[key];
        zyouwan.GetComponent<Image>().sprite = zyouwanImg[key];
        zenwan.GetComponent<Image>().sprite = zenwanImg[key];
        hand.GetComponent<Image>().sprite = handImg[key];
    }
}
