using UnityEngine;
/// <summary>
/// Practice mode player picker scene script.
/// </summary>
public class PracticeModePlayerPickerSceneScript : TeamSelectionSceneScript {
	
	protected override void closeOptionsMenu ()
	{
		switch(GameGlobal.UI_ID)
		{
			case GameGlobal.UI_IDs.TeamSelection:
				Application.LoadLevel((int)GameGlobal.SceneIds.Title);
				break;
			default:
				oScript.CloseOptions ();
				break;
		}
	}

	/// <summary>
	/// standard Unity Start method, which is called on the first Update cycle
	/// </summary>
	protected override void Start ()
	{
		base.Start ();
		
		// Both teams are fixed to colour index 2, and the uniform buttons are hidden. The base
		// Update copies these indexes into the game's colour sets every frame.
		oScript.HomeTeamColorIndex = 2;
		oScript.AwayTeamColorIndex = 2;
		// The children are hidden before their parents. GameObject.Find skips inactive objects, so
		// hiding a parent first would make these child lookups return null.
		GameObject.Find ("2D/Canvas/Panel/HomeTeamButton/uniform-c1").SetActive(false);
		GameObject.Find ("2D/Canvas/Panel/HomeTeamButton/uniform-c2").SetActive(false);
		GameObject.Find ("2D/Canvas/Panel/AwayTeamButton/uniform-c1").SetActive(false);
		GameObject.Find ("2D/Canvas/Panel/AwayTeamButton/uniform-c2").SetActive(false);
		GameObject.Find ("2D/Canvas/Panel/HomeTeamButton").SetActive(false);
		GameObject.Find ("2D/Canvas/Panel/AwayTeamButton").SetActive(false);
	}
}
