using UnityEngine;

public class GameMonitoringScript : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Keeps the object alive across scene loads instead of destroying it.
        DontDestroyOnLoad(this);
    }

    void OnApplicationQuit()
    {
    }
}
