/*
 * Sweeps this object's rotation through a grid of angles in 60-degree steps. At each step it
 * captures a screenshot and shows the matching ball frame on testSprite so the two can be
 * compared. Once every combination has been visited, it keeps showing the frame for the current
 * rotation, logs its grid indices, and saves a shot while P is held. Start must run first to fetch
 * the SpriteRenderer.
 */
using UnityEngine;

public class BallRendererScript : MonoBehaviour {

	bool rendered;

	public Ball.Types ballType;

	float x, y, z;

	int delay;

	public GameObject testSprite;
	SpriteRenderer rendy;

	public bool CaptureImages = true;

	// Use this for initialization
	void Start () {
		rendy = testSprite.GetComponent<SpriteRenderer>();

		ballType = Ball.Types.Foot;
		// Game time advances by a fixed step per frame, so slow screenshot frames do not skip
		// animation time.
		Time.captureFramerate = 100;
	}
	
	void FixedUpdate () {
		if (!rendered) {
			delay++;
			// With capture on, a new pose comes every 10 fixed steps so the view can settle before
			// the shot; with capture off, it comes every step.
			if (delay >= 10 || !CaptureImages) {
				delay = 0;
				transform.eulerAngles = new Vector3 (x, y + 30, z);
				if (CaptureImages) {
					Application.CaptureScreenshot (string.Format ("pin {0}-{1}-{2}.PNG", x, y, z));
				}
				Debug.Log (string.Format ("pin {0}-{1}-{2}.PNG", x, y, z) + " saved");

				rendy.sprite = GameResources.GetBallFrame (ballType, transform.eulerAngles);

				// Odometer order: z moves first, then y, then x, with six values each (0 to 300),
				// so rendered becomes true after 216 poses.
				int increment = 60;
				z += increment;
				if (z >= 360) {
					z = 0;
					y += increment;
					if (y >= 360) {
						y = 0;
						x += increment;
						if (x >= 360) {
							rendered = true;
						}
					}
				}
			}
		} else {

			Sprite select = GameResources.GetBallFrame (ballType, transform.eulerAngles);
			// Reverses the grid, taking off the 30-degree y offset, e.g. y=90 gives
			// round(60/60)=1; the modulo folds 360 back to 0.
			int xRot = (int)Mathf.Round (transform.eulerAngles.x / 60) % 6;
			int yRot = (int)Mathf.Round ((transform.eulerAngles.y - 30) / 60) % 6;
			int zRot = (int)Mathf.Round (transform.eulerAngles.z / 60) % 6;
			Debug.Log ("frame: " + select.name + " " + string.Format ("{0}-{1}-{2}", xRot, yRot, zRot));
			rendy.sprite = select;
			if (Input.GetKey (KeyCode.P)) {
				Application.CaptureScreenshot (string.Format ("ball {0}-{1}-{2}.PNG", xRot, yRot, zRot));
			}

		}
	}
}
