using System.Collections.Generic;
using UnityEngine;

// freezes every rigidbody in the scene while the game is paused and gives each its motion back afterwards
public static class RigidBodyManager
{
	private class Frozen
	{
		public Rigidbody Body;
		public bool WasKinematic;
		public Vector3 Velocity;
		public Vector3 AngularVelocity;
	}

	private static List<Frozen> frozen = new List<Frozen>();

	public static void DisablePhysics()
	{
		frozen.Clear();
		foreach (Object o in Object.FindObjectsOfType(typeof(Rigidbody)))
		{
			Rigidbody body = (Rigidbody)o;
			frozen.Add(new Frozen { Body = body, WasKinematic = body.isKinematic, Velocity = body.velocity, AngularVelocity = body.angularVelocity });
			body.isKinematic = true;
		}
	}

	public static void EnablePhysics()
	{
		foreach (Frozen f in frozen)
		{
			if (f.Body == null)
			{
				continue;	// destroyed while paused
			}
			f.Body.isKinematic = f.WasKinematic;
			f.Body.velocity = f.Velocity;
			f.Body.angularVelocity = f.AngularVelocity;
		}
		frozen.Clear();
	}
}
