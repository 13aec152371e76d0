using UnityEngine;

public class TutorialBoxScript : MonoBehaviour
{

    public enum TutorialStates
    {
        PracticeIntro,
        PracticeQuickShot,
        PracticeChargeShot
    }

    /// <summary>
    /// Public so they can be assigned in the Unity Inspector.
    /// </summary>
    public GameObject Coach;
    public GameObject SpeechBox;


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        

    }


}
