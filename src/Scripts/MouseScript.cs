using UnityEngine;

// the mouse as a second aiming stick: Position is its offset from the centre of the screen (x, z on the floor),
// taken as a stick by Player and put back to the centre after each read
public class MouseScript
{
	private static MouseScript active;

	// whether the mouse takes part in play, and whether its cursor is drawn
	public static bool Enabled { get; set; }
	public static bool Draw { get; set; }

	public static MouseScript GetActiveMouseScript
	{
		get
		{
			if (active == null)
			{
				active = new MouseScript();
			}
			return active;
		}
	}

	private Vector3 position = Vector3.zero;

	public Vector3 Position { get { return position; } }

	public void ResetToCenter()
	{
		position = Vector3.zero;
	}
}
