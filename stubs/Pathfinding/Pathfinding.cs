// Stand-in for the A* Pathfinding Project asset (Seeker, Path, AstarPath): plain, for this game's code to run; not the asset's code.
// There is no graph: a path runs straight from the start to the end, and is ready from the frame after it was asked for.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
	public class Path
	{
		public List<Vector3> vectorPath { get; private set; }
		public bool error { get { return false; } }

		internal Path(Vector3 start, Vector3 end) { vectorPath = new List<Vector3> { start, end }; }
	}

	public class Seeker : MonoBehaviour
	{
		Path path;
		int requestFrame;

		public Path StartPath(Vector3 start, Vector3 end)
		{
			path = new Path(start, end);
			requestFrame = Time.frameCount;
			return path;
		}

		public bool IsDone() { return path == null || Time.frameCount > requestFrame; }

		public Path GetCurrentPath() { return path; }
	}
}

namespace Pathfinding.Serialization.JsonFx
{
	// the game names this namespace in a `using` line and takes nothing from it
	internal static class Empty { }
}

// The scene's pathfinder; made on first use when the scene holds none.
public class AstarPath : MonoBehaviour
{
	static AstarPath instance;

	public static AstarPath active
	{
		get
		{
			if (instance == null) instance = new GameObject("A*").AddComponent<AstarPath>();
			return instance;
		}
	}

	public bool isScanning { get { return false; } }

	void Awake() { instance = this; }

	public void Scan() { }
}
