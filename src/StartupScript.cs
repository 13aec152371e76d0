using UnityEngine;
using Pathfinding.Serialization.JsonFx;
using UnityEngine.SceneManagement;
using Rewired;

public class StartupScript : MonoBehaviour {
	
	// Use this for initialization
	void Awake () {
		bool padTest = true;
	}

	void Start () {
		//Persists across all scenes
		DontDestroyOnLoad(GameObject.Find("SFX"));

		//add fix for certain sign ins (brazil, portugal) that were defaulting to resolutions other than what they were set at like 786p
		Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);

		// Every step here runs once, before the first scene loads. Later scenes read the tables
		// loaded here, so new loading goes before the LoadLevel call.
		ControllerConfigurationSceneScript.LoadCustomControls();

		Cursor.visible = false;
		MouseScript.Enabled = false;

		GameResources.InitLanguages();
		TeamManager.InitColorSets();
		// This fills RandomEvent's frequency table, which TimeForEvent needs.
		RandomEvent.LoadDefaults();
		UnlockManager.LoadUnlocks ();
		GameResources.LoadAllPrefabs();
		GameResources.LoadAllSprites ();
		GameResources.LoadAllMusix ();
		GameResources.LoadAllPhysicMaterials ();
		ControllerData.Init ();
		KeyboardHelper.Init ();
		GameGlobal.LoadOptions ();
		// Rewired is marked ready only after the custom controls, ControllerData and the keyboard
		// sets are set up.
		GameGlobal.RewiredReady = true;
		GameGlobal.SetupStatsAndAchievements ();
		
		Application.LoadLevel((int)GameGlobal.SceneIds.LogoScreen);
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnApplicationQuit()
	{
	}
}
