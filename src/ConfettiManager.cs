using UnityEngine;
using System.Collections;

/// <summary>
/// Rains confetti from the top of the view for a few seconds. The prefab's own script (Kami or
/// VSKami) spins and moves each piece.
/// </summary>
public class ConfettiManager : MonoBehaviour
{
    public GameObject confetti;

    private int confettiCount = 60;
    private float confettiSpan = 0.05f;

    IEnumerator Confetti()
    {
        for(int i = 0; i < confettiCount; i++)
        {
            GameObject kami = Instantiate(confetti);
            // A random point along the top edge of the view.
            Vector3 top = Camera.main.ViewportToWorldPoint(new Vector3(Random.Range(0f, 1f), 1f, 0));
            kami.transform.position = new Vector3(top.x, top.y, 0);

            yield return new WaitForSeconds(confettiSpan);
        }
    }
}
