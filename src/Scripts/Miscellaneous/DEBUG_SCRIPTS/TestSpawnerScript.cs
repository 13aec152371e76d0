/*
 * Waits until the named NetworkManager reports a connection, then network-instantiates
 * NetworkPlayerObject once at (0, -1, 0) in group 0.
 */
using UnityEngine;

public class TestSpawnerScript : MonoBehaviour
{
	private NetworkManager networkManager;
	private bool initialized;
	public GameObject NetworkPlayerObject;
	
	// Use this for initialization
	void Start ()
	{
		networkManager = GameObject.Find("NetworkManager").GetComponent<NetworkManager>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The initialized flag limits spawning to a single object, even though IsConnected stays
		// true on later frames.
		if(!initialized && networkManager.IsConnected) {
			Network.Instantiate(NetworkPlayerObject, new Vector3(0, -1, 0), Quaternion.identity, 0);
			
			Debug.Log("NetworkPlayerObject created in scene");
            initialized = true;
		}

        
	}
}
