/*
 * Camera that follows Target along x with smoothing and clamps x so the view stays inside the
 * arena. Every frame it updates the scene lights for the camera x, and it also moves the Mic child
 * when not frozen. Init must be called to set the boundary. A frozen camera only updates the
 * lights. With no target and no center lock, the camera stays where it is.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour {
	public Transform Target;
	
	public float DampTime = 0.3f;
	
	private Vector3 velocity = Vector3.zero;
	public bool Frozen;
	private bool lockToCenter = false;
    private bool ready = false;

	private float orthographicScreenSizeX;
	private float arenaWidth;

	public float CameraBoundry {
		get {
			return cameraBoundary;
		}
	}

	public bool IsCentered {
		get {
			// Counts as centered within 0.2 units of x=0.
			return transform.position.x < 0.2f && transform.position.x > -0.2f;
		}
	}


	float cameraBoundary;

	Transform mic;
	void setMicPosition() {
		mic.position = new Vector3 (transform.position.x, 1.5f, 0);
	}
	
	public void Init (float playfieldScale, float orthographicScreenSizeX, float arenaWidth) {
		this.orthographicScreenSizeX = orthographicScreenSizeX;
		this.arenaWidth = arenaWidth * playfieldScale;
		// Largest x the camera may reach, e.g. arena 20, scale 1, half-view 6 gives 10-6=4; a
		// negative value means the arena is narrower than the view.
		this.cameraBoundary = (this.arenaWidth * 0.5f) - this.orthographicScreenSizeX;

        ready = true;
	}

	public void LockToCenter() {
		this.lockToCenter = true;
	}

	public void UnlockFromCenter() {
		this.lockToCenter = false;
	}

	void Start() {
		mic =  transform.FindChild ("Mic");
	}

	void LateUpdate() {
        if (!ready) {
            Debug.LogWarning("camera not initialized by SceneScript!");
        }
		if (Frozen) {
			GameGlobal.SceneScript.UpdateLights(transform.position.x);
			return;
		}

		Vector3 targetPosition = Target != null? Target.position : Vector3.zero;

		if (Target == null && !lockToCenter) {
			setMicPosition();
            GameGlobal.SceneScript.UpdateLights(transform.position.x);
			return;
		}

		if (lockToCenter) { 
			targetPosition = new Vector3 (0, transform.position.y, transform.position.z);
		}

		var viewportTarget = GetComponent<Camera>().WorldToViewportPoint (targetPosition);
		// Offset from the world point at the view center, at the target's depth, to the target;
		// adding it puts the target at screen center.
		Vector3 delta = targetPosition - GetComponent<Camera>().ViewportToWorldPoint (new Vector3 (0.5f, 0.5f, viewportTarget.z));
		var destination = transform.position + delta;

		transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, DampTime);
		
		float newx;

		// round so the lights dont move while the camera is moving
		newx = Mathf.Round (transform.position.x * 50f) / 50f ;

		// Rounding snaps x to 1/50 steps, e.g. 1.234 becomes round(61.7)/50 = 1.24, and the result
		// is then clamped to plus or minus cameraBoundary.
		if (cameraBoundary >= 0) {
			if (newx < -cameraBoundary) {
				newx = -cameraBoundary;
			} else if (newx > cameraBoundary) {
				newx = cameraBoundary;
			}
		} else {
			// When the arena is narrower than the view, the camera is pinned at the center.
			newx = 0;
		}
		transform.position = new Vector3 (newx, 0.1f, 0);

		// Keeps only x from the world position; local y and z are forced to fixed values.
		transform.localPosition = new Vector3 (transform.localPosition.x, 100, 37.7f);
		GameGlobal.SceneScript.UpdateLights(transform.position.x);
		setMicPosition ();
	}
}
