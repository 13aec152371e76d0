/*
 * Picks and spawns random arena events. LoadDefaults fills the frequency table, and InitEvents
 * builds the event pools for the current game's floor type and reserves streaker fans. Both must
 * run before TimeForEvent, GetRandom or Create. TimeForEvent gates timing with one static
 * lastEventTime shared by every type, and GetRandom draws a type. Create builds and starts the
 * matching subclass, or triggers a reserved fan for a streaker. All state is static and lasts
 * until InitEvents runs again.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// RandomEvents including changing level elements, spawning NPCs, etc
/// </summary>
public abstract class RandomEvent
{
	public enum FrequencyLevel
	{
		Never = 0,
		Rare,
		Normal,
		Common,
		MAX
	}
	/// <summary>
	/// Maps each level to the number of timer units that must pass since the last event.
	/// </summary>
	static Dictionary<FrequencyLevel, int> frequencyLookup = new Dictionary<FrequencyLevel, int>();

	public enum Types
	{
		BananaPeel = 0,
		Streaker,
		
		/// <summary>
		/// Types before END_ALL can occur on any floor. Each START_/END_ pair brackets the types
		/// for one floor, and the street pair holds none.
		/// </summary>
		END_ALL,


		// ice holds:
		START_ICE,
		Hamboney,
		END_ICE,


		// turf holds:
		START_TURF,
		MarchingBand,
		END_TURF,


		// court holds:
		START_COURT,
		CheerLead,
		END_COURT,


		// street holds:
		START_STREET,

		END_STREET,

		END_LIST
	}

	protected ArenaScript arenaScript;
	protected SceneScript sceneScript;

	static int lastEventTime = 0;
	static bool majorEvent = false;

	static Dictionary<ArenaScript.FloorTypes, List<Types>> eventsByArenaType = null;
	static List<Types> allEventTypes = null;

	/// <summary>
	/// persistent streakers
	/// </summary>
	static List<StreakerFan> streakerFans = new List<StreakerFan>();


	public static void LoadDefaults()
	{
		frequencyLookup.Clear();
		// int.MaxValue makes Never unreachable, because timer minus lastEventTime can never be
		// greater than it.
		frequencyLookup.Add( FrequencyLevel.Never, int.MaxValue );
		frequencyLookup.Add( FrequencyLevel.Rare, 70 );
		frequencyLookup.Add( FrequencyLevel.Normal, 50 );
		frequencyLookup.Add( FrequencyLevel.Common, 40 );
		frequencyLookup.Add( FrequencyLevel.MAX, 20 );
	}

	public static void InitEvents()
	{
		allEventTypes = new List<Types>();
		for ( int i = (int)Types.BananaPeel; i < (int)Types.END_ALL; ++i )
		{
			allEventTypes.Add( (Types)i );
		}

		eventsByArenaType = new Dictionary<ArenaScript.FloorTypes, List<Types>>();
		// Every floor type from Turf up to END gets a list, but only the current game's floor is
		// filled below; the others stay empty.
		for ( int i = (int)ArenaScript.FloorTypes.Turf; i < (int)ArenaScript.FloorTypes.END; ++i )
		{
			eventsByArenaType.Add( (ArenaScript.FloorTypes)i, new List<Types>() );
		}

		switch ( GameGlobal.ActiveGame.ValidFloorTypeForGame() )
		{
			case ArenaScript.FloorTypes.Ice:
			for ( int i = (int)Types.START_ICE + 1; i < (int)Types.END_ICE; ++i )
			{
				eventsByArenaType[ GameGlobal.ActiveGame.ValidFloorTypeForGame() ].Add( (Types)i );
			}
			break;
			case ArenaScript.FloorTypes.Turf:
			for ( int i = (int)Types.START_TURF + 1; i < (int)Types.END_TURF; ++i )
			{
				eventsByArenaType[ GameGlobal.ActiveGame.ValidFloorTypeForGame() ].Add( (Types)i );
			}
			break;
			case ArenaScript.FloorTypes.Court:
			for ( int i = (int)Types.START_COURT + 1; i < (int)Types.END_COURT; ++i )
			{
				eventsByArenaType[ GameGlobal.ActiveGame.ValidFloorTypeForGame() ].Add( (Types)i );
			}
			break;
			case ArenaScript.FloorTypes.Blacktop:
			for ( int i = (int)Types.START_STREET + 1; i < (int)Types.END_STREET; ++i )
			{
				eventsByArenaType[ GameGlobal.ActiveGame.ValidFloorTypeForGame() ].Add( (Types)i );
			}
			break;
		}

		majorEvent = false;
		lastEventTime = 0;
		streakerFans = GameGlobal.SceneScript.ReserveStreakerSlots();
	}


	#region static methods
	public static bool TimeForEvent( Types randomEventType, int timer )
	{
		// A type missing from the game's frequency table never fires.
		if ( !GameGlobal.ActiveGame.RandomEventFrequencies.ContainsKey( randomEventType ) )
		{
			return false;
		}

		FrequencyLevel level = (FrequencyLevel)GameGlobal.ActiveGame.RandomEventFrequencies[ randomEventType ];

		// With Normal (50) and lastEventTime at 0, timer 50 fails, while timer 51 fires and sets
		// lastEventTime to 51. Because lastEventTime is shared, this also delays every other type.
		if ( timer - lastEventTime > frequencyLookup[ level ] )
		{
			lastEventTime = timer;
			return true;
		}

		return false;
	}

	// build random pattern of available events
	public static Types GetRandom()
	{
		List<Types> eventPool = new List<Types>();
		eventPool.AddRange( eventsByArenaType[ GameGlobal.ActiveGame.ValidFloorTypeForGame() ] );
		// Every pooled entry is equally likely. On ice the pool is Hamboney, BananaPeel and
		// Streaker, so each has one chance in three. Range's exclusive int max keeps the index in
		// bounds.
		eventPool.AddRange( allEventTypes );
		// fetch random value
		return eventPool[ UnityEngine.Random.Range( 0, eventPool.Count ) ];
	}


	/// <summary>
	/// Create the specified randomEventType.
	/// </summary>
	/// <param name="type">Random event type.</param>
	public static RandomEvent Create( SceneScript sceneScript, ArenaScript arenaScript, Types type )
	{
		// A streaker comes from the first reserved fan, which jumps and is dropped from the list.
		// Nothing is created here, so null is returned, and null is also returned when no unjumped
		// fan is left.
		if ( type == Types.Streaker )
		{
			if ( streakerFans.Count > 0 && !streakerFans[ 0 ].Jumped )
			{
				streakerFans[ 0 ].JumpOverRailing();
				streakerFans.RemoveAt( 0 );
			}
			return null;
		}
		else
		{
			RandomEvent newEvent = null;
			switch ( type )
			{
				case Types.Hamboney:

				// dont make a new one if he's still around.
				if ( UnityEngine.GameObject.Find( "hamboni" ) != null )
				{
					return null;
				}

				newEvent = new HamboniEvent();
				break;
				case Types.MarchingBand:

				// dont make a new one if he's still around.
				if ( UnityEngine.GameObject.Find( MarchingBandEvent.SUPERVISOR_NAME ) != null )
				{
					return null;
				}

				newEvent = new MarchingBandEvent();
				break;
				case Types.CheerLead:
				newEvent = new CheerLeadEvent();
				break;
				// Any other type, including BananaPeel, spawns a banana peel.
				default:
				newEvent = new BananaPeelEvent();
				break;
			}

			// The scene and arena are assigned before Init, which reads them.
			newEvent.sceneScript = sceneScript;
			newEvent.arenaScript = arenaScript;
			newEvent.Init();

			return newEvent;
		}
	}
	#endregion

	public abstract void Init();
}
