/*
 * Runs one marching band pass. Start begins the music, and Update spawns members in timed steps
 * until the count reaches BAND_MEMBERS. It also toggles a shared special-animation flag on its own
 * clock. After the last spawn it waits on an end clock, then stops the music and destroys itself.
 * All clocks and AnimationTimer halt while the scene is paused.
 */
using UnityEngine;
using System;

public class MarchingBandSupervisorScript : MonoBehaviour
{
	public enum BandMemberTypes
	{
		leader,
		drum,
		tuba,
		trombone,
		trumpet,
		END
	}

	public const int BAND_MEMBERS = 20;
	public const float TWO_COLUMN_SPACING = .36f;

	public int BandMemberCount = 0;

	bool lastGroupGap = false;
	public float AnimationTimer = 0;

	int bandMembersToGo = BAND_MEMBERS;

	Clock endClock = new Clock();
	Clock spawnClock = new Clock();

	Clock specialAnimClock = new Clock();
	public bool BandMemberSpecialAnim = false;
	
	private void Start()
	{
		endClock.TimeUntilTick = 1.0f;
		spawnClock.TimeUntilTick = 1.0f;
		specialAnimClock.TimeUntilTick = 1.0f;

		GameGlobal.SceneScript.PlayMarchingBandMusic();
	}

	private void Update()
	{
		if ( GameGlobal.SceneScript.Paused )
		{
			return;
		}

		spawnClock.Update( Time.deltaTime );
		specialAnimClock.Update( Time.deltaTime );
		AnimationTimer += Time.deltaTime;

		// The flag turns true once the tick count passes 4 and stays true until the count passes
		// 6, when the clock restarts.
		if ( specialAnimClock.Ticks > 4 )
		{
			BandMemberSpecialAnim = true;
			if ( specialAnimClock.Ticks > 6 )
			{
				specialAnimClock.Reset();
			}
		}
		else
		{
			BandMemberSpecialAnim = false;
		}

		if ( BandMemberCount < bandMembersToGo && spawnClock.Ticks > 1 )
		{
			BandMemberTypes type = BandMemberTypes.leader;

			// pick random type
			type = ( BandMemberTypes )UnityEngine.Random.Range( 1, (int)BandMemberTypes.END );

			// A skipped step sets lastGroupGap, which forces the next step to spawn, so two gaps
			// never come back to back.
			if ( lastGroupGap || RandomUtility.Bool )
			{
				lastGroupGap = false;
				switch ( type )
				{
					case BandMemberTypes.leader:
					case BandMemberTypes.drum:
					case BandMemberTypes.tuba:
					BandMember.BandMemberInit( type, this, string.Empty, 0, BandMemberCount++ );
					break;
					default:
					// Trombones and trumpets come as a pair at plus and minus TWO_COLUMN_SPACING,
					// each randomly "m" or "f". A pair adds 2 to the count, so the count can pass
					// BAND_MEMBERS, for example going from 19 to 21.
					BandMember.BandMemberInit( type, this, RandomUtility.Bool ? "m" : "f", TWO_COLUMN_SPACING, BandMemberCount++ );
					BandMember.BandMemberInit( type, this, RandomUtility.Bool ? "m" : "f", -TWO_COLUMN_SPACING, BandMemberCount++ );
					break;
				}
			}
			else
			{
				lastGroupGap = true;
			}
			spawnClock.Reset();
		}

		// The end clock runs only once every member has spawned; the band is removed after that
		// clock's count passes 13.
		if ( bandMembersToGo <= BandMemberCount )
		{
			endClock.Update( Time.deltaTime );
		}

		if ( endClock.Ticks > 13 )
		{
			GameGlobal.SceneScript.StopMarchingBandMusic();
			UnityEngine.Object.Destroy( this.gameObject );
			UnityEngine.Object.Destroy( this );
		}
	}
}
