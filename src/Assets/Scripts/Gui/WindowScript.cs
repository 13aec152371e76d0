using UnityEngine;

// The window a ButtonScript belongs to (ButtonScript.Init takes it); nothing more is asked of it.
public class WindowScript : MonoBehaviour
{
}
