/*
 * Adds the picker-scene component that fits the current game mode to this object at startup, so
 * the scene's behaviour comes entirely from whichever script gets attached.
 */
using UnityEngine;

public class PlayerPickerSceneScriptSelector : MonoBehaviour {

	// Use this for initialization
	void Start () {
		switch(GameGlobal.GameMode)
		{
			case GameGlobal.GameModes.ChallengeMode:
				gameObject.AddComponent<ChallengeModePlayerPickerSceneScript>();
				break;
			case GameGlobal.GameModes.Practice:
				gameObject.AddComponent<PracticeModePlayerPickerSceneScript>();
				break;
			case GameGlobal.GameModes.FreeForAll:
				gameObject.AddComponent<FreeForAllPlayerPickerSceneScript>();
				break;
			// Any mode not listed, such as quick match or expo, gets the team selection script.
			default:
				gameObject.AddComponent<TeamSelectionSceneScript>();
				break;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
