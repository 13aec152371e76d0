using UnityEngine;

// the mouse as a second aiming stick: Position is how far it has moved since the last ResetToCenter (x right, z up the
// screen), taken as a stick by Player, which puts the centre back where the mouse is after each read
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

	private const float PIXELS_PER_STICK = 100f;	// a move of this many pixels makes a full stick

	private Vector3 center = Vector3.zero;

	public Vector3 Position
	{
		get
		{
			Vector3 moved = (Input.mousePosition - center) / PIXELS_PER_STICK;
			return new Vector3(moved.x, 0f, moved.y);
		}
	}

	public void ResetToCenter()
	{
		center = Input.mousePosition;
	}
}
