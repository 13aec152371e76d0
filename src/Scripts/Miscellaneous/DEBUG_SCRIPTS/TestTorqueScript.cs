using UnityEngine;

public class TestTorqueScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// One-time torque about the local x axis; nothing is applied later.
		GetComponent<Rigidbody>().AddRelativeTorque(new Vector3(50, 0, 0));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
