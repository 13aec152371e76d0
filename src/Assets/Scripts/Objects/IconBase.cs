/*
 * Wraps a player's cursor icon GameObject and its PlayerIconScript for the team-picking and
 * halftime screens. The constructor initializes the icon, and the owner calls Update to clamp its
 * position on those screens. SetSlot and ClearSlot record or clear the picker slot key, change the
 * icon's shape and, outside enemies mode, its team colors; HasSlot reports whether a key is set. A
 * negative player id marks an AI icon.
 */
using UnityEngine;
using System;

public class IconBase
{
	protected GameObject gameObject;
	protected string playerPickerKey;
	protected PlayerIconScript playerIconScript;
	protected int playerId;
	public bool IsAssigned;
	public int ColorIndexOverride;
	public int OverrideTeam;

	public IconBase()
	{

	}

	public IconBase(int playerId, GameObject playerIconGameObject)
	{
		this.playerId = playerId;
		gameObject = playerIconGameObject;
		playerIconScript = playerIconGameObject.GetComponent<PlayerIconScript>();
		playerIconScript.Init(true);
		playerIconScript.SetNumber(0);
		// Sort orders are spaced two apart per id from 18000, so id 3 gets 18006.
		playerIconScript.SetSortOrder(18000 + (2 * this.playerId));
	}

	public bool HasSlot
	{
		get { return (playerPickerKey != null); }
	}

	public bool IsAi
	{
		get { return playerId < 0; }
	}

    public int PlayerId
    {
        get { return playerId; }
    }

    public GameObject GameObject
    {
        get { return gameObject; }
    }

    public string PlayerPickerScriptKey
    {
        get { return playerPickerKey; }
    }

	protected void limitPosition()
	{
		// Positions are clamped only on the halftime and team-selection screens.
		if (GameGlobal.UI_ID != GameGlobal.UI_IDs.Halftimes && GameGlobal.UI_ID != GameGlobal.UI_IDs.TeamSelection)
		{
			return;
		}
		// OverrideTeam -1 and 1 pass bounds limited to the negative-x or positive-x side, and 0
		// passes the full range. Any other value leaves the position untouched.
		if (OverrideTeam != 0)
		{
			// home (-1) or away (1)
			if (OverrideTeam == -1)
			{
				gameObject.transform.position = VectorUtility.Clamp(gameObject.transform.position, -7.6f, -4.6f, 0, 0, 4.6f, 0);
			}
			else if (OverrideTeam == 1)
			{
				gameObject.transform.position = VectorUtility.Clamp(gameObject.transform.position, 0, -4.6f, 0, 7.6f, 4.6f, 0);
			}
		}
		else
		{
            gameObject.transform.position = VectorUtility.Clamp(gameObject.transform.position, -7.6f, -4.6f, 0, 7.6f, 4.6f, 0);
		}
	}

    public void SetPosition(Vector3 position)
    {
        gameObject.transform.position = position;
    }

    public void RefreshColors(bool homeTeam)
    {
		SetColors(GameGlobal.ActiveGame.GetColorFlippedForAway(true, homeTeam), GameGlobal.ActiveGame.GetColorFlippedForAway(false, homeTeam));
	}
	public void SetColors(Color c1, Color c2)
	{
		playerIconScript.SetColors(c1, c2);
    }

    public void SetSlot(PlayerPickScript pps, string playerPickerKey)
    {
        playerIconScript.DEBUG = "Slot set to " + playerPickerKey;
        this.playerPickerKey = playerPickerKey;

        bool isHomeTeam = false;
        // A key starting with "T" means the home team; every other key means away.
        if (playerPickerKey.StartsWith("T"))
        {
            isHomeTeam = true;
        }

        // Only y snaps to the slot's row; x and z keep the icon's current values.
        playerIconScript.transform.position = new Vector3(playerIconScript.transform.position.x, pps.transform.position.y, playerIconScript.transform.position.z);
        playerIconScript.SetShape(isHomeTeam ? PlayerIconScript.Shapes.HomePointUp : PlayerIconScript.Shapes.AwayPointUp);
        // When SceneSelectorScript.IsEnemies() is true, team colors are not applied.
        if (!SceneSelectorScript.IsEnemies())
        {
            playerIconScript.SetColors(GameGlobal.ActiveGame.GetColorFlippedForAway(true, isHomeTeam), GameGlobal.ActiveGame.GetColorFlippedForAway(false, isHomeTeam));
        }
    }

	public void ClearSlot()
	{
		playerPickerKey = null;
		if (!SceneSelectorScript.IsEnemies())
		{
			playerIconScript.ResetColors();
		}
		playerIconScript.SetShape(PlayerIconScript.Shapes.Circle);
	}

	/// <summary>
	/// Returns the number after "player icon collider ", or -1 when the name lacks that text. A
	/// non-numeric remainder makes int.Parse throw.
	/// </summary>
	public static int GetIdFromName(string name)
	{
		if (!name.Contains("player icon collider "))
		{
			return -1;
		}
		name = name.Replace("player icon collider ", string.Empty);
		return int.Parse(name);
	}

	public void Update()
	{
		limitPosition();
	}
}
