using UnityEngine;

public class TestNetworkSceneScript : MonoBehaviour
{
	
	// Use this for initialization
	void Start ()
	{
        // Turns on message processing and sending in group 0 for this test scene.
        Network.isMessageQueueRunning = true;

		Network.SetSendingEnabled(0, true);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Input.GetKeyDown("space")) {
		}
	}
}
