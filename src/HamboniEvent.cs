/*
 * Spawns one hamboni prefab at a fixed start point and passes the scene scale to its collider
 * script.
 */
using UnityEngine;

public class HamboniEvent : RandomEvent
{
	public HamboniEvent() 
	{
	}

	public override void Init()
	{
		GameObject hamboni = GameObject.Instantiate( GameResources.GetMiscPrefab( "Hamboni" ) ) as GameObject;
		// RandomEvent.Create looks for this exact name so that no second one is made while this
		// one exists.
		hamboni.name = "hamboni";
		GameGlobal.SceneScript.ClearMeshRenderer( hamboni );

		HamboniScript hScript = hamboni.transform.Find( "Collider" ).GetComponent<HamboniScript>();
		Vector3 pos = new Vector3( 0, .5f, -3f );

		hScript.Init( sceneScript.Scale, pos );
	}
}
