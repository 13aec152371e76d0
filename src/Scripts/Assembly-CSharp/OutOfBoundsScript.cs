/*
 * Trigger volume that sends any PlayObject touching it back through ResetFromOutOfBounds. It does
 * so on enter, on every physics step while the object is inside, and on exit. Colliders without a
 * PlayObject are ignored.
 */
using UnityEngine;

public class OutOfBoundsScript : MonoBehaviour {
	public OutOfBoundsScript() {
	}

    private void putBack(Collider other) {

        // get object hit
        PlayObject playObj = other.gameObject.GetComponent<PlayObject>();
        if (playObj != null) {
            Debug.LogWarning("OUT OF BOUNDS!!!");
            playObj.ResetFromOutOfBounds();
        }
    }

    //------------------
    void Start() {

    }

    //------------------
    void Update() {

    }

    //------------------
    private void OnTriggerEnter(Collider other) {
        putBack(other);
    }
    //------------------
    private void OnTriggerStay(Collider other) {
        putBack(other);
    }

    //------------------
    private void OnTriggerExit(Collider other) {
        putBack(other);
    }
}
