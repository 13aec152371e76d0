/*
 * Adds a streaker NPC and exposes it so the caller can position it.
 */
using UnityEngine;

public class StreakerEvent : RandomEvent
{
	public StreakerEvent()
	{
	}

	public override void Init()
	{
		this.Streaker = GameGlobal.SceneScript.AddNpc( NPC.NpcTypes.Streaker ) as Streaker;
		this.Streaker.Init();
	}

	public Streaker Streaker;
}
