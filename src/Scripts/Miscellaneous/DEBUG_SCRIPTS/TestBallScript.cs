using UnityEngine;

public class TestBallScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Both pushes apply once at start; physics moves the ball from then on.
		GetComponent<Rigidbody>().AddForce(new Vector3(10, 0, 0));
		GetComponent<Rigidbody>().AddRelativeTorque(new Vector3(900, 0, 0));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
