/*
 * Added to a test ball by TestVelocityScript. On the first physics step in which the ball has a
 * nonzero velocity, it appends that velocity to Log and hands the text back through Script.Log.
 */
using UnityEngine;

public class TestVelocityBallScript : MonoBehaviour {

    private bool logged = false;
    public string Log = string.Empty;
    public TestVelocityScript Script;

	// Use this for initialization
	void Start () {
	}

    void FixedUpdate() {
        if(!logged && GetComponent<Rigidbody>().velocity != Vector3.zero) {
            Debug.Log("Ball velocity: " + GetComponent<Rigidbody>().velocity );
            Log += "Ball velocity: " + GetComponent<Rigidbody>().velocity;
            Log += "\n";
            Script.Log(Log);
            logged = true;
            // Destroying this component, not the ball, ends the reporting and leaves the ball in
            // the scene.
            Destroy(this);
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
