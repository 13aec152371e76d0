/*
 * Drives one player's selection icon from a Rewired player. Each frame, Update reads buttons into
 * latched flags, moves the icon by the stick axes, and grabs or drops a child on A or B. Callers
 * read the flags through getters that clear them, so each press is seen once. One of the three
 * SetController overloads must bind a keyboard set, a joystick or an existing ControllerInfo
 * first. Until then Update does nothing and Movement is zero.
 */
using UnityEngine;
using Rewired;

public class PlayerIcon : IconBase
{
	public KeyboardHelper.Set KeyboardSet;
	public int joystickId = -1;


	/// <summary>
	/// Null until a SetController call, and every input path checks it.
	/// </summary>
	GameGlobal.ControllerInfo controllerInfo = null;

	#region icon press stuff
	bool hitStart = false;
	bool hitCancel = false;
	bool hitA = false;
	bool selectionMade = false;
	bool cancelMade = false;
	#endregion

	int playerNumber = 0;



	#region constructor
	public PlayerIcon( int playerId, GameObject playerIconGameObject, int playerNumber )
	{
		this.playerId = playerId;
		this.gameObject = playerIconGameObject;
		this.playerIconScript = playerIconGameObject.GetComponent<PlayerIconScript>();
		playerIconScript.Init( false );
		playerIconScript.SetNumber( playerNumber );
		// Gives each icon its own sort value; for example, playerId 3 sorts at 20006.
		playerIconScript.SetSortOrder( 20000 + playerId * 2 );
		this.playerNumber = playerNumber;
	}
	#endregion


	#region getters
	public Vector3 Movement
	{
		// returns x-y vector based on axis values.
		get
		{
			if ( this.controllerInfo != null )
			{
				// Z stays 0, so the icon only moves in its x-y plane.
				return new Vector3( this.controllerInfo.RewiredPlayer.GetAxis( "X" ), this.controllerInfo.RewiredPlayer.GetAxis( "Y" ) );
			}
			return Vector3.zero;
		}
	}

	public bool SelectionMade
	{
		get
		{
			bool tempSelect = this.selectionMade;
			// Read-once: returns the stored value and clears it, so a second read in the same
			// frame gets false.
			if ( this.selectionMade )
			{
				this.selectionMade = false;
			}
			return tempSelect;
		}
	}

	public bool CancelMade
	{
		get 
		{ 
			bool tempCancel = this.cancelMade;
			if ( this.cancelMade )
			{
				this.cancelMade = false;
			}
			return tempCancel;
		}
	}

	public int PlayerNumber
	{
		get { return this.playerNumber; }
		set
		{
			this.playerNumber = value;
			// Setting the number also refreshes the number shown on the icon.
			this.playerIconScript.SetNumber( this.playerNumber );
		}
	}

	public int JoystickId
	{
		get { return this.joystickId; }
	}

	public bool HasController
	{
		get { return this.controllerInfo != null; }
	}

	public bool HasKeyboard
	{
		get
		{
			if ( this.RewiredPlayer != null )
			{
				// True when any controller assigned to the Rewired player is a keyboard, and false
				// when there is no controller info.
				foreach ( var controller in RewiredPlayer.controllers.Controllers )
				{
					if ( controller.type == ControllerType.Keyboard )
					{
						return true;
					}
				}
			}
			return false;
		}
	}

	public Rewired.Player RewiredPlayer
	{
		get { return this.controllerInfo != null ? this.controllerInfo.RewiredPlayer : null; }
	}

	public bool HitStart
	{
		get
		{
			bool t_HitStart = this.hitStart;
			this.hitStart = false;
			return t_HitStart;
		}
	}

	public bool HitCancel
	{
		get
		{
			bool t_HitCancel = this.hitCancel;
			this.hitCancel = false;
			return t_HitCancel;
		}
	}

	public bool HitA
	{
		get
		{
			bool t_HitA = this.hitA;
			this.hitA = false;
			// Reading A also consumes a pending start, because Update sets hitStart on every A
			// press as well.
			this.hitStart = false;
			return t_HitA;
		}
	}
	#endregion

	#region updates, setters and modifiers
	public void SetIconToPlayerId()
	{
		this.playerIconScript.SetIconToPlayerId( this.playerId + 1 );
	}

	public void Update( bool frozen )
	{
		if ( controllerInfo != null && KeyboardSet != null )
		{
			playerIconScript.DEBUG = string.Format( "keyboardMap: {0}\r\nenabled? {1}\r\njoystick id {2}\r\n#{3} ?\r\ncategory id: {4}\r\ncontroller id: {5}\r\nlayout id: {6}\r\n", KeyboardSet, KeyboardSet.Map.enabled.ToString(), joystickId, playerNumber, KeyboardSet.Map.controllerId, KeyboardSet.Map.categoryId, KeyboardSet.Map.layoutId );
		}

		if ( this.controllerInfo != null )
		{
			// With playerPickerKey null, the icon moves and takes A and B; otherwise it only
			// listens for cancel.
			if ( this.playerPickerKey == null )
			{
				if ( !frozen )
				{
					// A full-right stick moves the icon 8 units per second, scaled by frame time.
					gameObject.transform.Translate( this.Movement * Time.deltaTime * 8 );
					// for debug:
					playerIconScript.DebugMovement = Movement;
				}

				if ( this.controllerInfo.RewiredPlayer.GetButtonDown( "A" ) )
				{
					this.hitA = true;
				}

				if ( this.controllerInfo.RewiredPlayer.GetButtonDown( "B" ) || this.controllerInfo.RewiredPlayer.GetButtonDown( "back" ) )
				{
					// Cancel overrides a pending start, but the start check below runs later and
					// wins if start or A is pressed in the same frame.
					this.hitStart = false;
					this.hitCancel = true;
				}
			}
			else
			{
				if ( this.controllerInfo.RewiredPlayer.GetButtonDown( "B" ) || this.controllerInfo.RewiredPlayer.GetButtonDown( "back" ) )
				{
					this.hitCancel = true;
				}
			}

			bool hitStart = this.controllerInfo.RewiredPlayer.GetButtonDown( "start" );
			// A counts as start too, so one A press sets both hitA and hitStart.
			hitStart |= this.controllerInfo.RewiredPlayer.GetButtonDown( "A" );
			if ( hitStart )
			{
				this.hitStart = true;
				this.hitCancel = false;
			}

			if ( this.playerIconScript.HasChild )
			{
				if ( this.controllerInfo.RewiredPlayer.GetButtonDown( "A" ) || this.controllerInfo.RewiredPlayer.GetButtonDown( "B" ) )
				{
					// On a successful drop, the slot is cleared and any pending A and cancel are
					// discarded, leaving only cancelMade for the caller.
					if ( this.playerIconScript.DropChild() )
					{
						this.ClearSlot();
						this.hitA = false;
						this.hitCancel = false;
						this.cancelMade = true;
					}
				}
			}
			else if ( playerIconScript.TouchingCpu && this.controllerInfo.RewiredPlayer.GetButtonDown( "A" ) )
			{
				// Grabbing needs TouchingCpu to be set. On success it latches selectionMade and
				// consumes the A press.
				if ( this.playerIconScript.GrabChild() )
				{
					this.selectionMade = true;
					this.hitA = false;
				}
			}

			// Runs every frame a controller is bound, after any movement.
			limitPosition();
		}
	}
	#endregion

	#region icon control assignment
	/// <summary>
	/// Binds a keyboard set. It clears all of the Rewired player's maps, adds the set's keyboard
	/// map, and adds its mouse map when the set has one. A joystickId of -1 marks that no joystick
	/// is bound.
	/// </summary>
	public void SetController( KeyboardHelper.Set keyboardSet )
	{
		// reset joystick id:
		joystickId = -1;

		// setup this.controllerInfo data
		controllerInfo = new GameGlobal.ControllerInfo();
		{
			controllerInfo.PlayerId = playerId;
		}
		KeyboardMap keyboardMap = keyboardSet.Map;
		controllerInfo.RewiredPlayer = ReInput.players.GetPlayer( controllerInfo.PlayerId );

		// add a keyboard map
		controllerInfo.RewiredPlayer.controllers.maps.ClearAllMaps( false );
		controllerInfo.RewiredPlayer.controllers.maps.AddMap<KeyboardMap>( keyboardMap.controllerId, keyboardMap, true );


		// handle mouse maps
		if ( keyboardSet.HasMouse )
		{
			controllerInfo.RewiredPlayer.controllers.maps.AddMap<MouseMap>( keyboardSet.MouseMap.controllerId, keyboardSet.MouseMap, true );
			controllerInfo.RewiredPlayer.controllers.hasMouse = true;
			Debug.Log( "mouse added" );
		}

		this.KeyboardSet = keyboardSet;

		// setup keyboard index
		controllerInfo.KeyboardSet = KeyboardSet;
	}

	/// <summary>
	/// Binds a joystick. It clears the maps, assigns the joystick and records its id. Keyboard maps
	/// are cleared after ControllerData.GetControllerInfo runs. Returns false when that lookup
	/// reports an error.
	/// </summary>
	public bool SetController( Joystick joystick )
	{
		// we store this data incase the "joystick" controller becomes available again down the line.
		joystickId = joystick.id;

		// setup this.controllerInfo controller index and lastControllerId
		controllerInfo = new GameGlobal.ControllerInfo();
		{
			controllerInfo.PlayerId = playerId;
		}
		controllerInfo.RewiredPlayer = ReInput.players.GetPlayer( controllerInfo.PlayerId );

		// add joystick to player
		controllerInfo.RewiredPlayer.controllers.maps.ClearAllMaps( false );
		controllerInfo.RewiredPlayer.controllers.AddController( joystick, true );
		// setup joystick index
		controllerInfo.JoystickId = joystickId;
		controllerInfo.LastRewiredPlayerId = controllerInfo.PlayerId;

		// load default keyboard bindings in case we need them later
		ControllerData.Info controllerData = ControllerData.GetControllerInfo( controllerInfo.RewiredPlayer, GameGlobal.CustomButtonAssignments );
		// clear the keyboard and mouse, since we can't guarantee they're not overwriting the other device's buttons.
		controllerInfo.RewiredPlayer.controllers.maps.ClearMaps<KeyboardMap>( false );

		return !controllerData.Error;
	}

	/// <summary>
	/// Adopts an existing ControllerInfo as it is. The joystick id is copied only when the info is
	/// not keyboard controlled; otherwise joystickId keeps its previous value.
	/// </summary>
	public void SetController( GameGlobal.ControllerInfo info )
	{
		this.controllerInfo = info;

		// update this.controllerInfo:
		if ( !info.IsKeyboardControlled )
		{
			joystickId = info.JoystickId;
		}
	}

	/// <summary>
	/// For Expo Only!
	/// </summary>
	/// <returns><c>true</c>, if start was pressed, <c>false</c> otherwise.</returns>
	internal bool HitStartExpoOverride()
	{
		// Reads start directly from the Rewired player, bypassing the latched flags; returns false
		// when no controller or Rewired player is bound.
		return this.controllerInfo != null && this.controllerInfo.RewiredPlayer != null ? this.controllerInfo.RewiredPlayer.GetButtonDown( "start" ) : false;
	}


	internal void RemoveKeyboards()
	{
		if ( this.controllerInfo == null || this.controllerInfo.RewiredPlayer == null )
		{
			return;
		}

		// Removes only keyboard maps, so other map types stay.
		controllerInfo.RewiredPlayer.controllers.maps.ClearMaps<KeyboardMap>( false );
	}
	#endregion
}
