/*
 * Creates an empty object named SUPERVISOR_NAME that carries the supervisor script; Create checks
 * that name so only one band runs at a time.
 */
using UnityEngine;

public class MarchingBandEvent : RandomEvent
{
	public const string SUPERVISOR_NAME = "Marching Band Supervisor";

	public MarchingBandEvent()
	{
	}

	public override void Init()
	{
		GameObject supervisor = new GameObject( MarchingBandEvent.SUPERVISOR_NAME );
		supervisor.AddComponent<MarchingBandSupervisorScript>();
	}
}
