using UnityEngine;
using System.Collections.Generic;
using Rewired;

/// <summary>
/// Base scene for the player picker. It builds two teams of six slots keyed by team and slot,
/// creates the icons, and routes selection, cancel and controller-reconnect events.
/// </summary>
public class PlayerPickerBaseScene : MonoBehaviour {
	/// <summary>
	/// the number of seconds for this scene's timer
	/// </summary>
	public const int TIMER_AMOUNT = 6;
	/// <summary>
	/// the collider object's name is dynamically generated to search for while dealing with 
	/// raycast collisions, this value is the actual word for the object's name
	/// </summary>
	public const string COLLIDER_NAME_PREFIX = "player icon collider ";
	
	/// <summary>
	/// the spriteText object for home team's header
	/// </summary>
	protected SpriteText spriteTextHomeTeam;

	/// <summary>
	/// the spriteText object for away team's header
	/// </summary>
	protected SpriteText spriteTextAwayTeam;
	
	/// <summary>
	/// the sprite scale
	/// </summary>
	protected float scale;

	/// <summary>
	/// the background object for the count down timer
	/// </summary>
	protected SpriteRenderer countDownTextBg;

	/// <summary>
	/// the spriteText object for the countdown timer
	/// </summary>
	protected SpriteText countDownText;

	/// <summary>
	/// maintains a reference to the position of the camera
	/// </summary>
	protected Vector3 cameraPosition;

	/// <summary>
	/// 2D's object transform, all sprites descend from this object's transform
	/// </summary>
	protected Transform twoDee;

	/// <summary>
	/// the options button
	/// </summary>
	protected GameOptionsButtonScript optionsButtonScript;

	/// <summary>
	/// dictionary containing every key and PlayerPickScript object
	/// </summary>
	protected Dictionary<string, PlayerPickScript> playerPickers = new Dictionary<string, PlayerPickScript>();

	/// <summary>
	/// list containing every player icon
	/// </summary>
	protected List<PlayerIcon> playerIcons = new List<PlayerIcon>();

	/// <summary>
	/// list containing every cpu icon
	/// </summary>
	protected List<IconBase> cpuIcons = new List<IconBase>();

	/// <summary>
	/// flag determining whether or not the screen has a widescreen factor
	/// </summary>
	protected bool wideScreen = true;

	/// <summary>
	/// flag maintaining whether or not there was a fail
	/// </summary>
	protected bool atleastOneFail;
	
	/// <summary>
	/// audio files for menu selections
	/// </summary>
	public AudioSource MenuChange, MenuSelect, MenuCancel;

	/// <summary>
	/// creates a cpu icon and adds it to the cpu icons list
	/// </summary>
	/// <param name="playerId">the id of the player controlling this icon</param>
	/// <returns>the generated icon</returns>
	protected IconBase createCpuIconSprite(int playerId)
	{
		GameObject cpuIconSlot = Instantiate(GameResources.GetMiscPrefab("PlayerIcon")) as GameObject;
		cpuIconSlot.name = "Player Icon CPU";
		// Every CPU icon starts at the same spot, whatever its index.
		cpuIconSlot.transform.position = getDefaultCursorPosition(cpuIcons.Count, true);
		cpuIconSlot.transform.localScale = new Vector3(scale, scale, scale);
		
		GameObject iconColliderObject = new GameObject();
		// GetPlayerIconByName recovers the id from this name through IconBase.GetIdFromName, so
		// the prefix plus id format must stay in step with it.
		iconColliderObject.name = COLLIDER_NAME_PREFIX + playerId;
		BoxCollider2D iconCollider = iconColliderObject.AddComponent<BoxCollider2D>();
		// The CPU collider is twice the size of a player icon's collider, .32 against .16.
		iconCollider.transform.localScale = new Vector3(.32f, .32f, 1f);
		iconColliderObject.transform.parent = cpuIconSlot.transform;
		iconColliderObject.transform.localPosition = new Vector3(0, 0, 0);
		iconCollider.isTrigger = true;
		
		IconBase cpuIcon = new IconBase(playerId, cpuIconSlot);
		cpuIcons.Add(cpuIcon);

		return cpuIcon;
	}

	/// <summary>
	/// creates a player icon and adds it to the player icons list
	/// </summary>
	/// <param name="playerId">the id of the player controlling this icon</param>
	/// <param name="playerNumber">the player id on the console's built in rewired settings, this is for 
	/// calling upon the controller to determine when this icon should enter a selection</param>
	/// <returns>the generated icon</returns>
	protected PlayerIcon createPlayerIconSprite(int playerId, int playerNumber)
	{
		GameObject playerStatusSlot = Instantiate(GameResources.GetMiscPrefab("PlayerIcon")) as GameObject;
		playerStatusSlot.name = "Player Icon " + playerId;
		playerStatusSlot.transform.position = getDefaultCursorPosition(playerIcons.Count, false);
		playerStatusSlot.transform.localScale = new Vector3(scale, scale, scale);
		
		GameObject iconColliderObject = new GameObject();
		iconColliderObject.name = COLLIDER_NAME_PREFIX + playerId;
		BoxCollider2D iconCollider = iconColliderObject.AddComponent<BoxCollider2D>();
		iconCollider.transform.localScale = new Vector3(.16f, .16f, 1f);
		iconCollider.isTrigger = true;
		
		iconColliderObject.transform.parent = playerStatusSlot.transform;
		iconColliderObject.transform.localPosition = new Vector3(0, 0, 0);

		PlayerIcon pi = new PlayerIcon(playerId, playerStatusSlot, playerNumber);
		playerIcons.Add(pi);

		return pi;
	}

	/// <summary>
	/// gets the default cursor position based on whether or not the cursor represents a cpu
	/// </summary>
	/// <param name="index">the number of players or cpu's</param>
	/// <param name="isCpu">whether or not we are checking for a cpu icon</param>
	/// <returns>the default icon position</returns>
	protected Vector3 getDefaultCursorPosition(int index, bool isCpu)
	{
		if(!isCpu)
		{
			// Indexes 0-2 go in the left column at x -.4, and later ones at x .4. y cycles 1.2,
			// .4, -.4, so index 4 gives (.4, .4). Index 6 would land on index 3's spot.
			return new Vector3(index < 3 ? -.4f : .4f, 1.2f - (index % 3) * .8f, 0f);
		}
		else
		{
			return new Vector3(0f, -1.2f, 0f);
		}
	}

	/// <summary>
	/// checks for a player's confirmation
	/// </summary>
	/// <param name="pi">the PlayerIcon of the player we are checking for</param>
	protected void checkForPlayerConfirmation (PlayerIcon pi)
	{
		foreach (var player in playerPickers.Values)
		{
			List<int> players = null;
			players = player.GetAllPlayers();
			// Only the first picker that lists the player is used.
			if (players != null && players.Count > 0 && players.Contains(pi.PlayerId)) {			
				PlaySFX (MenuSelect);
				pi.SetSlot (player, player.Key);
				break;
			}
		}
	}

	/// <summary>
	/// searches through this scene's player icons list and returns the PlayerIcon object with an id matching
	/// the one passed as a parameter
	/// </summary>
	/// <param name="name">the name of the collider which allows us to derive the id of the PlayerIcon</param>
	/// <returns>the PlayerIcon with the matching id, returns null if none found</returns>
	public PlayerIcon GetPlayerIconByName(string name)
	{
		foreach(PlayerIcon icon in playerIcons)
		{
			if(icon.PlayerId == IconBase.GetIdFromName (name) )
			{
				return icon;
			}
		}

		// Returns null when no icon's id matches the id parsed from the name.
		return null;
	}

	/// <summary>
	/// plays a sound effect
	/// </summary>
	/// <param name="audio">audio of the sfx to play</param>
	public void PlaySFX(AudioSource audio)
	{
		// Volume is the sound level times 4, clamped to 0..1. A level of 0.1 plays at 0.4, and any
		// level of 0.25 or more plays at full volume.
		AudioSource.PlayClipAtPoint(audio.clip, cameraPosition, Mathf.Clamp01(GlobalOptions.SoundVolumeLevel * 4f) );
	}

	/// <summary>
	/// sets a player to a particular slot on the server checking to ensure that player doesn't already
	/// claim their space on either the home team or away team
	/// </summary>
	/// <param name="isHomeTeam">whether or not the slot to attempt occupying is supposedly on the home team</param>
	/// <param name="slotId">the index position that the overall slot is in shared between both teams</param>
	/// <param name="playerId">the player's id</param>
	/// <returns>false if the player already occupies a slot, otherwise true</returns>
	public bool SetPlayerToSlot(bool isHomeTeam, int slotId, int playerId)
	{
		//check if player already exists in one of the player's lists
		foreach (string key in playerPickers.Keys)
		{
			var player = playerPickers[key]; 
			// Any picker already holding the player rejects the move, including the target slot
			// itself.
			if (player.HasPlayer (playerId) )
			{
				return false;
			}
		}

		foreach(string key in playerPickers.Keys)
		{
			PlayerPickScript player = playerPickers[key];
			// Keys are unique per team and slot, so at most one picker receives the player.
			if(player.IsHomeTeam == isHomeTeam && player.SlotId == slotId)
			{
				player.AddPlayer(playerId);
			}
			else if(player.HasPlayer(playerId))
			{
				player.RemovePlayer (playerId);
			}
		}
		
		return true;
	}

	/// <summary>
	/// standard Unity start method, which is called on the first update cycle
	/// </summary>
	protected virtual void Start()
	{
		Cursor.visible = false;
		
		float height = Camera.main.orthographicSize;
		float width = height * Screen.width / Screen.height;
		
		Vector2 CameraBoundingBox = new Vector2(width, height);
		// An aspect below 1.58 counts as narrow. 4:3 (1.33) is narrow and 16:10 (1.6) is wide.
		if(CameraBoundingBox.x / CameraBoundingBox.y < 1.58f)
		{
			wideScreen = false;
		}

		float xOffset = 0f;
		// This scale is applied to the 2D root, the team labels, the icons and the countdown.
		scale = 4f;

		GameObject mainCamera = GameObject.Find("Main Camera");
		Camera c = mainCamera.GetComponent<Camera>();
		AudioSource gameMusic = mainCamera.GetComponent<AudioSource>();
		gameMusic.volume = GlobalOptions.MusicVolumeLevel;
		gameMusic.Play();

		cameraPosition = mainCamera.transform.position;

		twoDee = GameObject.Find("2D").transform;
		twoDee.localScale = new Vector3(scale, scale);
		
		MenuChange = GameObject.Find ("SFX Menu Change").GetComponent<AudioSource> ();
		MenuSelect = GameObject.Find ("SFX Menu Select").GetComponent<AudioSource> ();
		MenuCancel = GameObject.Find ("SFX Menu Cancel").GetComponent<AudioSource> ();

		//add team labels
		switch(GameGlobal.GameMode)
		{
		    case GameGlobal.GameModes.QuickMatch:
		    case GameGlobal.GameModes.Expo:
			    spriteTextHomeTeam = new SpriteText("font", GameResources.GetAllSprites(), GameResources.FontCharacterIndexes, GameResources.DEFAULT_CHARACTER_INDEX, .08f, 1, "HOME TEAM");
			    // The labels sit at x ±5.4, pulled in to ±4.2 on narrow screens.
			    xOffset = 5.4f;
			    if(!wideScreen)
			    {
				    xOffset = 4.2f;
			    }
			    spriteTextHomeTeam.Transform.position = new Vector3(-xOffset, 4.2f, 0f);
			    spriteTextHomeTeam.CenterText();
			    spriteTextHomeTeam.Transform.localScale = new Vector3(scale, scale, scale);
			    spriteTextHomeTeam.AddShadow();

			    spriteTextAwayTeam = new SpriteText("font", GameResources.GetAllSprites(), GameResources.FontCharacterIndexes, GameResources.DEFAULT_CHARACTER_INDEX, .08f, 1, "AWAY TEAM");
			    spriteTextAwayTeam.Transform.position = new Vector3(xOffset, 4.2f, 0f);
			    spriteTextAwayTeam.CenterText();
			    spriteTextAwayTeam.Transform.localScale = new Vector3(scale, scale, scale);
			    spriteTextAwayTeam.AddShadow();
			    break;
		}
		
		//add count down timer
		GenerateCountdownFields (scale, out countDownText, out countDownTextBg);

		//add player slots
		GameObject playerSlot;
		Vector3 slotInitialPosition = new Vector3(-1.34f, .8f, 0f);
		bool isHomeTeam = true;
		// Pass j = 0 builds the home slots and j = 1 the away slots. The away pass runs only when
		// AwayTeamPickers is true.
		for(int j = 0; j <= 1; ++j)
		{		
			for(int i = 0; i < 6; ++i)
			{
				var slotPickerPrefab = GameResources.GetMiscPrefab("PlayerPicker");

				playerSlot = Instantiate(slotPickerPrefab) as GameObject;
				GameObject slotCollider = playerSlot.transform.FindChild("collider").gameObject;
				PlayerPickScript script = slotCollider.GetComponent<PlayerPickScript>();
				// The slot index is cast to a player type, so slot i always offers type value i.
				script.PlayerType = (Player.PlayerTypes)i;
				script.SceneScript = this;
				script.SlotId = i;
				script.Init(j == 0);
				playerSlot.transform.parent = twoDee.transform;
				xOffset = slotInitialPosition.x;
				if(!wideScreen)
				{
					xOffset = -.98f;
				}

				if(j == 0)
				{
					// Slots step down .36 from y .8, so slot 5 sits at y -1.0. Away slots mirror
					// the x offset.
					playerSlot.transform.localPosition = new Vector3(xOffset, slotInitialPosition.y - i * .36f, 0f);
				}
				else
				{
					playerSlot.transform.localPosition = new Vector3(-xOffset, slotInitialPosition.y - i * .36f, 0f);
				}

				playerSlot.transform.localScale = Vector3.one;

				// The key is the team flag text joined to the slot id, for example "True3".
				// Dictionary.Add throws on a duplicate, and each team and slot pair is built once.
				string key = script.IsHomeTeam + "" + script.SlotId;
				script.SetKey(key);

				playerPickers.Add(key, script);
			}

			if(!SceneSelectorScript.AwayTeamPickers())
			{
				break;
			}
		}

		// Background tiles are laid every 2.56 across the camera width, in two rows at local y
		// -1.28 and 1.28, behind everything at sorting order -1.
		for(float i = -CameraBoundingBox.x * .5f; i < CameraBoundingBox.x * .5f; i += 2.56f)
		{
			for(int j = 0; j < 2; ++j)
			{
				GameObject background = new GameObject();
				background.transform.parent = twoDee.transform;
				background.transform.localScale = Vector3.one;
				background.transform.localPosition = new Vector3(i, j * 2.56f - 1.28f, 0f);
				SpriteRenderer sr = background.AddComponent<SpriteRenderer>();
				sr.sprite = GameResources.GetSprite("ssdt-bg");
				sr.sortingOrder = -1;
			}
		}
		
		// All six player types are marked unlocked every time the scene starts.
		GameGlobal.ActiveGame.UnlockedPlayers = new List<Player.PlayerTypes>()
		{
			Player.PlayerTypes.Soccerman,
			Player.PlayerTypes.Hockeyman,
			Player.PlayerTypes.Eggman,
			Player.PlayerTypes.Rollergirl,
			Player.PlayerTypes.Basketman,
			Player.PlayerTypes.Batsman
		};
	}

	/// <summary>
	/// standard unity method used for updating positions within a scene
	/// </summary>
	protected virtual void Update()
	{
		// SelectionMade and CancelMade clear on read, so each is read once per icon per frame.
		foreach(PlayerIcon player in playerIcons)
		{
			if(player.SelectionMade)
			{
				PlaySFX (MenuSelect);
			}
			
			if(player.CancelMade)
			{
				PlaySFX (MenuCancel);
			}
		}
		
		foreach (var player in playerPickers.Values)
		{
			// Any player or CPU icon sitting in a disabled picker is taken out of its slot.
			if(player.Disabled)
			{
				foreach (PlayerIcon icon in playerIcons)
				{
					if(player.Key == icon.PlayerPickerScriptKey)
					{
						icon.ClearSlot();
					}
				}

				foreach (IconBase icon in cpuIcons)
				{
					if(player.Key == icon.PlayerPickerScriptKey)
					{
						icon.ClearSlot();
					}
				}
			}
		}
	}

	protected virtual void Awake()
	{
		// These are static Rewired events. OnDestroy removes the same handlers so a destroyed
		// scene is not called again.
		ReInput.ControllerConnectedEvent += OnControllerConnected;
		ReInput.ControllerDisconnectedEvent += OnControllerDisconnected;
		ReInput.ControllerPreDisconnectEvent += OnControllerPreDisconnect;
	}

	void OnDestroy()
	{
		ReInput.ControllerConnectedEvent -= OnControllerConnected;
		ReInput.ControllerDisconnectedEvent -= OnControllerDisconnected;
		ReInput.ControllerPreDisconnectEvent -= OnControllerPreDisconnect;
	}

	private void OnControllerConnected(ControllerStatusChangedEventArgs args)
	{
		foreach (var controllerInfo in GameGlobal.AssignedControllers.Values)
		{
			// When a joystick reconnects, each human assignment that stored its id gets it back.
			// Its controllers are cleared first, so it ends up with only that joystick.
			if (!controllerInfo.IsAi && controllerInfo.JoystickId == args.controllerId) {
				controllerInfo.RewiredPlayer.controllers.ClearAllControllers ();
				controllerInfo.RewiredPlayer.controllers.AddController<Joystick> (args.controllerId, true);
			}
		}
	}

	private void OnControllerDisconnected (ControllerStatusChangedEventArgs args)
	{
	}

	private void OnControllerPreDisconnect (ControllerStatusChangedEventArgs args)
	{
	}

	public static void GenerateCountdownFields (float scale, out SpriteText countDownText, out SpriteRenderer countDownTextBg)
	{
		// Sorting order 30001 draws the text just above its background bar at 30000.
		countDownText = new SpriteText("superfont", GameResources.GetAllSprites(), GameResources.FontCharacterIndexes, GameResources.DEFAULT_CHARACTER_INDEX, .08f, 30001, 
			string.Format (GameResources.GetCurrentLanguageText (GameResources.LanguageKeys.GameWillBegin), TIMER_AMOUNT.ToString () ) );
		countDownText.Transform.position = new Vector3 (0f, 0f, 0f);
		countDownText.CenterText();
		countDownText.Transform.localScale = new Vector3(scale * 2, scale * 2, scale * 2);
		
		GameObject countDownTextBgObject = new GameObject ();
		countDownTextBg = countDownTextBgObject.AddComponent<SpriteRenderer> ();
		countDownTextBg.sprite = GameResources.GetSprite ("textbackgroundbar");
		countDownTextBg.transform.position = new Vector3 (countDownText.Transform.position.x, countDownText.Transform.position.y + .06f, countDownText.Transform.position.z);
		// A width of 1000 stretches the bar across the screen. Its height is twice the text scale.
		countDownTextBg.transform.localScale = new Vector3 (1000, countDownText.Transform.localScale.y * 2, countDownText.Transform.localScale.z * 2);
		countDownTextBg.sortingOrder = 30000;
	}
}
