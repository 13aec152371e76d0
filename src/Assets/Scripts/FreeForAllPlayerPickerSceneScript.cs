/*
 * Sets up the free-for-all player picker by reusing the team selection scene with both team
 * buttons and their uniform images hidden. Start creates a centered title and gives each player
 * icon its own starting color group. updateSettings redraws the floor icon, title and rules lines
 * from the current global settings, and it needs floorButton and titleText to exist first. Closing
 * the options menu from the team selection screen returns to the title scene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FreeForAllPlayerPickerSceneScript : TeamSelectionSceneScript
{
	private const float	X_POS			= 2.28f;
	private const float Y_POS			= 2.4f;
	private const float Y_SPACING		= 0.4f;
	private SpriteText titleText;
	private int settingsTextLine;
	private UnityEngine.UI.Image floorButton;
	private List<SpriteText> gameSettingsText = new List<SpriteText>();
	private List<GameGlobal.ControllerInfo> playerTeamMembers = new List<GameGlobal.ControllerInfo>();


	// Use this for initialization
	protected override void Start ()
	{
		base.Start();

		floorButton = GameObject.Find("2D/Canvas/Panel/FloorButton").GetComponent<UnityEngine.UI.Image>();
		GameObject.Find("2D/Canvas/Panel/HomeTeamButton/uniform-c1").SetActive(false);
		GameObject.Find("2D/Canvas/Panel/HomeTeamButton/uniform-c2").SetActive(false);
		GameObject.Find("2D/Canvas/Panel/AwayTeamButton/uniform-c1").SetActive(false);
		GameObject.Find("2D/Canvas/Panel/AwayTeamButton/uniform-c2").SetActive(false);
		GameObject.Find("2D/Canvas/Panel/HomeTeamButton").SetActive(false);
		GameObject.Find("2D/Canvas/Panel/AwayTeamButton").SetActive(false);

		float xPos = 5.4f;
		// The title is centered at x 5.4 on wide screens and at 4.2 otherwise.
		if(!wideScreen) {
			xPos = 4.2f;
		}
		titleText = new SpriteText("superfont", GameResources.GetAllSprites(), GameResources.FontCharacterIndexes,
		                           GameResources.DEFAULT_CHARACTER_INDEX, 0.08f, 1, getTitleText());
		titleText.Transform.position = new Vector3(xPos, 3f, 0);
		titleText.CenterText();
		titleText.Transform.localScale = new Vector3(scale, scale, scale);

		// Runs only after floorButton is found and titleText is created, because it uses both.
		updateSettings();
	
		// set players to starting colors
		int defaultColorIndex = 0;
		// Icons take color groups 0, 1, 2 and so on in playerIcons order, so each player starts in
		// its own home color; AllColorGroups needs at least as many entries as there are icons.
		foreach(PlayerIcon icon in playerIcons) {
			icon.SetColors(TeamManager.AllColorGroups[defaultColorIndex].Home.PrimaryIcon, TeamManager.AllColorGroups[defaultColorIndex].Home.SecondaryIcon);
			icon.ColorIndexOverride = defaultColorIndex;
			icon.SetIconToPlayerId();
			defaultColorIndex++;
		}
	}

	private string getTitleText()
	{
		return GameResources.GetCurrentLanguageText(GameResources.LanguageKeys.FreeForAll);
	}

	private void addSettingsText (string challengeText)
	{
		SpriteText settingsText = new SpriteText("tinyfont", GameResources.GetAllSprites(), GameResources.TinyFontCharacterIndexes,
		                                         GameResources.DEFAULT_CHARACTER_INDEX, 0.05f, 1, challengeText);
		// settingsTextLine starts at 0 and drops by one per line, so successive lines sit at y
		// 2.4, 2.0 and 1.6.
		settingsText.Transform.localPosition = new Vector3(X_POS, Y_POS + settingsTextLine*Y_SPACING, 0);
		settingsText.Transform.localScale = new Vector3(scale, scale, scale);
		settingsTextLine--;
		gameSettingsText.Add(settingsText);
	}

	private void updateSettings()
	{
		GameGlobal.ActiveGame.MaxPoints = GameGlobal.MaxPoints;
		string floorType = GameGlobal.ActiveGame.FloorType.ToString ().ToLower ();
		// The sprite name comes from the lowercased floor enum name; for example, Turf gives
		// floor-icon-turf.
		floorButton.overrideSprite = GameResources.GetSprite("floor-icon-" + floorType);
		titleText.SetText(getTitleText());
		titleText.CenterText();
		settingsTextLine = 0;
		// Old lines are destroyed and the counter is reset first, so repeated calls replace the
		// rules text rather than stacking new lines below it.
		foreach (SpriteText setting in gameSettingsText) {
			setting.Destroy();
		}
		gameSettingsText.Clear();
		addSettingsText ("It's a free-for-all!");
		addSettingsText ("The first player to score");
		addSettingsText (GameGlobal.ActiveGame.MaxPoints + " points is the winner!");
	}
	
	protected override void closeOptionsMenu()
	{
		// From the team selection screen, closing the menu leaves for the title scene; from any
		// other screen it only closes the options.
		if (GameGlobal.UI_ID == GameGlobal.UI_IDs.TeamSelection) {
			Application.LoadLevel((int)GameGlobal.SceneIds.Title);
		} else {
			oScript.CloseOptions();
		}
	}

	// Update is called once per frame
	protected override void Update ()
	{
		base.Update();
	}
}
