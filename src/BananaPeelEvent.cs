/*
 * Spawns a banana peel prefab at a random spot on the floor and passes the scene scale and a start
 * position to its collider script; the side of the floor it lands on depends on the score.
 */
using UnityEngine;

public class BananaPeelEvent : RandomEvent
{
	public BananaPeelEvent() 
	{
	}

	public override void Init()
	{
		GameObject banana = GameObject.Instantiate( GameResources.GetMiscPrefab( "Banana" ) );
		GameGlobal.SceneScript.ClearMeshRenderer( banana );

		BananaScript bScript = banana.transform.Find( "Collider" ).GetComponent<BananaScript>();
		Vector3 pos = new Vector3( Random.Range( arenaScript.LeftWallPosition + 2, arenaScript.RightWallPosition - 2 ), 2, 2 );

		// A lead of more than 5 narrows x to one half. For example, home 10 against away 4 (a gap
		// of 6) picks x from 0 to RightWall-2, and the reverse picks from LeftWall+2 to 0.
		// Otherwise x can be anywhere between the walls, 2 units in from each.
		if ( GameGlobal.ActiveGame.HomeTeamScore > GameGlobal.ActiveGame.AwayTeamScore + 5 )
		{
			pos = new Vector3(Random.Range( 0, ( arenaScript.RightWallPosition - 2 ) ), 2, 2 );
		}
		else if ( GameGlobal.ActiveGame.AwayTeamScore > GameGlobal.ActiveGame.HomeTeamScore + 5 )
		{
			pos = new Vector3(Random.Range( ( arenaScript.LeftWallPosition + 2 ), 0 ), 2, 2 );
		}
			
		bScript.Init( sceneScript.Scale, pos );
	}
}
