using UnityEngine;

// the network session of the test spawner scene; the game plays locally, so it is never connected
public class NetworkManager : MonoBehaviour
{
	public bool IsConnected { get { return false; } }
}
