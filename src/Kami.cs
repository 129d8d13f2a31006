using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

/// <summary>
/// Animates one falling piece of confetti. Start scales it down, picks a random spin, a random
/// leftward and downward drift and one of seven colors. Update moves it each frame and destroys it
/// once it passes the bottom or left edge of the main camera's view.
/// </summary>
public class Kami : MonoBehaviour
{
	int x;
	int y;
	int z;

	float rndX;
	float rndY;

	Vector2 destroyPos;

	// Use this for initialization
	void Start()
	{
		transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);

		// The integer Range excludes its maximum, so each spin rate is -10 to 9 degrees per frame.
		x = Random.Range(-10, 10);
		y = Random.Range(-10, 10);
		z = Random.Range(-10, 10);

		rndX = Random.Range(-0.07f, 0f);
		rndY = Random.Range(0.1f, 0.2f);

		switch (Random.Range(0, 7))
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

		// The bottom-left corner of the viewport in world space, used as the edge for destroying
		// the piece.
		destroyPos = Camera.main.ViewportToWorldPoint(Vector2.zero);
	}

	// Update is called once per frame
	void Update()
	{
		transform.Rotate(new Vector3(x, y, z));
		// Movement is per frame, not scaled by deltaTime, so the fall speed follows the frame
		// rate.
		transform.position = new Vector3(transform.position.x + rndX, transform.position.y - rndY, 0);
		if (transform.position.y < destroyPos.y || transform.position.x < destroyPos.x)
		{
			Destroy(this.gameObject);
		}
	}
}
