/*
 * Runs the player picker scene. Each frame it colours the pickers from the options' team colour
 * indices, lets controllers and keyboard sets join as icons, handles their cancel, slot and start
 * presses, and drives the countdown. Update reads oScript and transitionScript, so Start must set
 * them first. Once the countdown falls below one second, the transition wipe closes. When it is
 * closed, beginGame turns the pickers' players into GameGlobal.AssignedControllers, adds the CPUs
 * the mode needs and loads the match.
 */
using UnityEngine;
using System.Linq;
using Rewired;

/// <summary>
/// the player picker of Quick Match, Expo and Season, and the base of the other modes' pickers:
/// controllers and keyboards join by pressing A, take a slot, and start the countdown to the match
/// </summary>
public class TeamSelectionSceneScript : PlayerPickerBaseScene
{
	protected OptionsScript oScript;
	/// <summary>
	/// Set by a start press when every icon is on a slot, and cleared by a slotted cancel; while it
	/// is set joining stops, and it is passed to each icon's Update.
	/// </summary>
	protected bool isCoundownGoin = false;
	protected TransitionScript transitionScript;
	/// <summary>
	/// Seconds left; put back to TIMER_AMOUNT when a slotted player cancels.
	/// </summary>
	private float countDownTime = TIMER_AMOUNT;

	/// <summary>
	/// back: from the top level to the title, else out of the open options menu
	/// </summary>
	protected virtual void closeOptionsMenu()
	{
		if (GameGlobal.UI_ID == GameGlobal.UI_IDs.TeamSelection)
		{
			Application.LoadLevel((int)GameGlobal.SceneIds.Title);
		}
		else
		{
			oScript.CloseOptions();
		}
	}

	protected override void Start()
	{
		base.Start();

		GameGlobal.UI_ID = GameGlobal.UI_IDs.TeamSelection;
		oScript = twoDee.GetComponent<OptionsScript>();
		oScript.Init();
		transitionScript = TransitionScript.GetScript();
		// The wipe starts opening here; the countdown later waits for it to reach opened before
		// closing it.
		transitionScript.OpenTransition(false);

		if (SceneSelectorScript.CpuIconsOn())
		{
			// CPU icons take ids -1 down to -(MinPlayers-1), e.g. MinPlayers 4 gives -1, -2 and
			// -3; beginGame marks every negative id as AI.
			for (int i = 1; i < (int)GameGlobal.MinPlayers; i++)
			{
				createCpuIconSprite(-i);
			}
		}
	}

	protected override void Update()
	{
		// ResetToDefault is turned back into the top level here, so the checks below that need
		// TeamSelection work again.
		if (GameGlobal.UI_ID == GameGlobal.UI_IDs.ResetToDefault)
		{
			GameGlobal.UI_ID = GameGlobal.UI_IDs.TeamSelection;
		}
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			closeOptionsMenu();
		}

		// The colours are read from the options every frame, so a change made in the options menu
		// shows on the pickers at once.
		GameGlobal.ActiveGame.HomeColorSet = TeamManager.PrimarySets[oScript.HomeTeamColorIndex];
		GameGlobal.ActiveGame.AwayColorSet = TeamManager.SecondarySets[oScript.AwayTeamColorIndex];
		foreach (PlayerPickScript picker in playerPickers.Values)
		{
			TeamManager.ColorSet colors = GameGlobal.ActiveGame.GetColorSet(picker.IsHomeTeam);
			picker.SetColor(colors.Primary, colors.Secondary);
		}

		joinPlayers();
		foreach (IconBase cpuIcon in cpuIcons)
		{
			cpuIcon.Update();
		}
		foreach (PlayerIcon pi in playerIcons)
		{
			pi.Update(isCoundownGoin);
			if (pi.HitCancel)
			{
				if (pi.HasSlot && GameGlobal.UI_ID == GameGlobal.UI_IDs.TeamSelection)
				{
					// Cancelling a slot stops the countdown, resets its time and reopens the wipe,
					// which may already be closing.
					if (isCoundownGoin)
					{
						isCoundownGoin = false;
						countDownTime = TIMER_AMOUNT;
						transitionScript.OpenTransition(false);
					}
					PlaySFX(MenuCancel);
					pi.ClearSlot();
				}
				else
				{
					closeOptionsMenu();
				}
			}
			else if (GameGlobal.UI_ID == GameGlobal.UI_IDs.TeamSelection && Mathf.Abs(pi.GameObject.transform.position.x) > 2f)
			{
				// Only icons more than 2 units from x = 0 act on A and start; an icon without a
				// slot tries to claim one with A.
				if (!pi.HasSlot && pi.HitA)
				{
					checkForPlayerConfirmation(pi);
				}
				else if (pi.HitStart && allTeamsGo())
				{
					if (isCoundownGoin)
					{
						// A further start press while counting takes a whole second off, so each
						// press speeds the countdown up.
						countDownTime--;
					}
					else
					{
						PlaySFX(MenuSelect);
						isCoundownGoin = true;
					}
				}
			}
		}

		if (isCoundownGoin)
		{
			countDownTime -= Time.deltaTime;
			// The text shows the whole seconds, e.g. 3.7 shows 3. Below 1 the countdown waits on
			// the wipe: it closes the wipe once it has opened, begins the game once it is closed,
			// and does nothing while it is still moving.
			if (countDownTime >= 1f)
			{
				countDownText.SetText(string.Format(GameResources.GetCurrentLanguageText(GameResources.LanguageKeys.GameWillBegin), ((int)countDownTime).ToString()));
				countDownText.CenterText();
			}
			else if (transitionScript.State == TransitionScript.States.opened)
			{
				transitionScript.CloseTransition(string.Empty, string.Empty);
			}
			else if (transitionScript.State == TransitionScript.States.closed)
			{
				beginGame();
			}
		}
		countDownText.Active = isCoundownGoin;
		countDownTextBg.enabled = isCoundownGoin;

		base.Update();
	}

	/// <summary>
	/// an icon for each controller or keyboard set whose A is pressed, while there is room
	/// </summary>
	private void joinPlayers()
	{
		// No joining during the countdown or once MaxPlayers icons exist.
		if (isCoundownGoin || playerIcons.Count >= GameGlobal.MaxPlayers)
		{
			return;
		}
		// a joystick's A as its maps have it (the controller set-up's buttons included), read through the System player
		Rewired.Player joiner = ReInput.players.GetSystemPlayer();
		foreach (Joystick stick in ReInput.controllers.Joysticks)
		{
			if (stick.GetAnyButton() && !playerIcons.Exists(pi => pi.JoystickId == stick.id))
			{
				// The stick is lent to the System player only long enough to read A through its
				// maps, custom buttons included, and is then removed again.
				joiner.controllers.AddController(stick, false);
				ControllerData.GetControllerInfo(joiner, GameGlobal.CustomButtonAssignments);
				bool pressedA = joiner.GetButton("A");
				joiner.controllers.ClearAllControllers();
				if (pressedA)
				{
					createPlayerIcon().SetController(stick);
				}
			}
		}
		foreach (KeyboardHelper.Set set in KeyboardHelper.CustomSets)
		{
			// A keyboard set joins by the key its map gives action A, and only once per set.
			if (Input.GetKeyDown(set.Map.GetFirstButtonMapWithAction("A").keyCode) && !playerIcons.Exists(pi => pi.KeyboardSet == set))
			{
				createPlayerIcon().SetController(set);
			}
		}
	}

	private PlayerIcon createPlayerIcon()
	{
		// A new icon takes the next index and a player number one higher, e.g. the third icon gets
		// 2 and 3; its colour index is its player id.
		PlayerIcon pi = createPlayerIconSprite(playerIcons.Count, playerIcons.Count + 1);
		pi.ColorIndexOverride = pi.PlayerId;
		return pi;
	}

	private bool allTeamsGo()
	{
		return playerIcons.All(pi => pi.HasSlot);
	}

	/// <summary>
	/// the players on their slots and the CPUs the mode needs become the match's controllers; then the match loads
	/// </summary>
	private void beginGame()
	{
		// Cleared first, because the ids are added with Dictionary.Add, which throws on a key
		// already there.
		GameGlobal.AssignedControllers.Clear();
		foreach (PlayerPickScript picker in playerPickers.Values)
		{
			foreach (int id in picker.GetAllPlayers())
			{
				// Home pickers give team -1 and away pickers give 1; CPU ids have no icon, so they
				// keep only id, team and type.
				GameGlobal.ControllerInfo info = addController(id, picker.IsHomeTeam ? -1 : 1, picker.PlayerType);
				PlayerIcon pi = playerIcons.Find(icon => icon.PlayerId == id);
				if (pi != null)
				{
					info.PlayerNumber = pi.PlayerNumber;
					info.RewiredPlayer = pi.RewiredPlayer;
					info.LastRewiredPlayerId = id;
					info.JoystickId = pi.JoystickId;
					info.KeyboardSet = pi.KeyboardSet;
					info.ColorIndexOverride = pi.ColorIndexOverride;
				}
			}
		}

		int minPlayers = (int)GameGlobal.MinPlayers;
		switch (GameGlobal.GameMode)
		{
			case GameGlobal.GameModes.Practice:
				break;
			case GameGlobal.GameModes.FreeForAll:
				// Free for all puts every CPU on team -1 until MinPlayers controllers exist.
				addCpus(-1, minPlayers - GameGlobal.AssignedControllers.Count);
				break;
			default:
				int home = GameGlobal.AssignedControllers.Values.Count(c => c.PlayerTeam < 0);
				int away = GameGlobal.AssignedControllers.Count - home;
				// Teams are filled to half of MinPlayers, or with auto balance to the larger team.
				// E.g. MinPlayers 4 with three home humans and none away: auto balance gives
				// teamSize 3 and three away CPUs; without it, teamSize is 2, so no home CPUs (the
				// count is negative) and two away.
				int teamSize = Mathf.Max(minPlayers / 2, GameGlobal.ActiveGame.AutoBalanceTeams ? Mathf.Max(home, away) : 0);
				addCpus(-1, teamSize - home);
				addCpus(1, teamSize - away);
				break;
		}

		Application.LoadLevel((int)GameGlobal.SceneIds.GamePlay);
	}

	private GameGlobal.ControllerInfo addController(int id, int team, Player.PlayerTypes type)
	{
		GameGlobal.ControllerInfo info = new GameGlobal.ControllerInfo { PlayerId = id, PlayerTeam = team, PlayerType = type, IsAi = id < 0 };
		GameGlobal.AssignedControllers.Add(id, info);
		return info;
	}

	private void addCpus(int team, int count)
	{
		for (int i = 0; i < count; i++)
		{
			// Each added controller raises Count, so ids run downward from -100 minus Count and
			// differ, e.g. -102 then -103; negative ids make IsAi true.
			addController(-100 - GameGlobal.AssignedControllers.Count, team, GameGlobal.ActiveGame.UnlockedPlayers[Random.Range(0, GameGlobal.ActiveGame.UnlockedPlayers.Count)]);
		}
	}
}
