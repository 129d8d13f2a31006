/*
 * Confetti piece: it picks a random spin, drift and color once, then each frame spins, moves right
 * and down, and destroys itself once it passes below the camera's bottom edge.
 */
using UnityEngine;
using UnityEngine.UI;

public class VSKami : MonoBehaviour {

	private int x, y, z;
	private float rndX, rndY;

	private Vector2 destroyPos;

	// Use this for initialization
	void Start ()
    {
        transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);

        // The integer Range excludes its max, so each spin rate is -10 to 9 degrees per frame.
        x = Random.Range(-10, 10);
        y = Random.Range(-10, 10);
        z = Random.Range(-10, 10);

        rndX = Random.Range(0.1f, 0.15f);
        rndY = Random.Range(0.1f, 0.0f);
        
        // The roll is 0 to 6, with one case per color, so every roll sets a color.
        switch(Random.Range(0, 7))
        {
            case 0:
                GetComponent<Image>().color = Color.red;
                break;
            case 1:
                GetComponent<Image>().color = Color.blue;
                break;
            case 2:
                GetComponent<Image>().color = Color.cyan;
                break;
            case 3:
                GetComponent<Image>().color = Color.green;
                break;
            case 4:
                GetComponent<Image>().color = Color.yellow;
                break;
            case 5:
                GetComponent<Image>().color = Color.white;
                break;
            case 6:
                GetComponent<Image>().color = Color.magenta;
                break;
        }


        // World position of the viewport's bottom-left corner; only its y is used.
        destroyPos = Camera.main.ViewportToWorldPoint(Vector2.zero);
    }
	
	// Update is called once per frame
	void Update ()
    {
        transform.Rotate(new Vector3(x, y, z));

        transform.position = new Vector3(transform.position.x + rndX, transform.position.y - rndY, 0);
        if (transform.position.y < destroyPos.y)
        {
            Destroy(this.gameObject);
        }
    }
}
