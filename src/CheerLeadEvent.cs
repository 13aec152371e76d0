/*
 * Spawns four cheerleader NPCs, splits them between the teams by score, and places all of them at
 * the same start point.
 */
using UnityEngine;

public class CheerLeadEvent : RandomEvent
{
	public CheerLeadEvent() 
	{
	}

	public override void Init()
	{
		int scoreDiff = GameGlobal.ActiveGame.HomeTeamScore - GameGlobal.ActiveGame.AwayTeamScore;
		int awayCheerLeaders = 0;
		int homeCheerLeaders = 0;

		if ( scoreDiff == 0 )
		{
			awayCheerLeaders = 2;
			homeCheerLeaders = 2;
		}
		else
		{
			// The gap is capped at 4 and the leading side gets that many. For example, home 7
			// against away 4 gives a gap of 3, so home gets 3 and away gets 1. A gap of 4 or more
			// gives the leader all 4, and a tie gives 2 each.
			int scoreModded = Mathf.Min( 4, Mathf.Abs( scoreDiff ) );

			awayCheerLeaders = scoreDiff > 0 ? 4 - scoreModded : scoreModded;
			homeCheerLeaders = scoreDiff < 0 ? 4 - scoreModded : scoreModded;
		}

		for ( int i = 0; i < awayCheerLeaders; ++i )
		{
			CheerLead cheerLead = sceneScript.AddNpc( NPC.NpcTypes.CheerLead ) as CheerLead;
			cheerLead.SetTeam( true );
			cheerLead.transform.position = new Vector3( 0, 1, -2f );
		}

		for ( int i = 0; i < homeCheerLeaders; ++i )
		{
			CheerLead cheerLead = sceneScript.AddNpc( NPC.NpcTypes.CheerLead ) as CheerLead;
			cheerLead.SetTeam( false );
			cheerLead.transform.position = new Vector3( 0, 1, -2f );
		}
	}
}
