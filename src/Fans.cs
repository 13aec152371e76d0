/*
 * Lays out three rows of crowd seats along the arena width and places fan sprites in random free
 * seats. Init must run first. It stores the x position of each seat under a "row-seat" key, skips
 * the central band where |x| ≤ 0.9, records the range of skipped seat indices, and builds the list
 * of free keys. Each GenerateFan call takes one random free key and builds a GameObject with a
 * SpriteRenderer and a FanScript. It returns null once every seat is used.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Fans
{
	public enum WaveStates
	{
		RightToLeft = -1,
		Off = 0,
		LeftToRight = 1,
	}
	public enum ExcitementLevels
	{
		Angry = 0,
		Bored = 1,
		Calm = 2,
		Excited = 3,
		Bonkers = 4,
	}
	public enum BackerFans
	{
		NONE = -1,
		chesu,
		corey,
		erica_aaron,
		grayson,
		mothersuperior,
		peter,
		rob,
		turing,
		END,
	}
	private const int FAN_TYPES = 20;
	private const int ROWS = 3;

	/// <summary>
	/// Maps a "row-seat" key to that seat's x position. Seats in the skipped central band have no
	/// entry.
	/// </summary>
	private static Dictionary<string,float> fanPositions = new Dictionary<string, float>();
	private static List<string> keyList;
	private static int seatsPerRow = 0;
	private static int seatSkipBegins = -1;
	private static int seatSkipEnds = -1;

	public static ExcitementLevels ExcitementLevel = ExcitementLevels.Calm;

	public static int SeatSkipBegins { get { return seatSkipBegins; } }
	public static int SeatSkipEnds{ get { return seatSkipEnds; } }
	public static int SeatsPerRow{ get { return seatsPerRow; } }

	public static void Init(float arenaWidth)
	{
		float arenaXPos = -arenaWidth;

		float arenaEnd = arenaWidth;		
		int seatCtr = 0;

		fanPositions = new Dictionary<string, float>();
		seatSkipBegins = seatSkipEnds = -1;

		for(int r = 0; r < ROWS; r++)
		{
			seatCtr = 0;
			// For arenaWidth 2, seats 0 to 2 sit at x -2, -1.6 and -1.2. Seat 3 at -0.8 sets
			// SeatSkipBegins to 3, and each later seat inside the band moves SeatSkipEnds up.
			// SeatSkipBegins is only set in row 0, because afterwards it is no longer negative.
			for(float ctr = arenaXPos; ctr < arenaEnd; ctr += 0.4f)
			{
				if (ctr < -0.9f || ctr > 0.9f)
				{	
					// Every kept seat has |x| > 0.9, so this test moves every right-side seat 0.08
					// to the left and leaves every left-side seat where it is.
					fanPositions.Add(r + "-" + seatCtr, (ctr < .54f ? ctr : ctr - .08f));
				}
				else if (seatSkipBegins < 0)
				{
					seatSkipBegins = seatCtr;
				}
				else
				{
					seatSkipEnds = seatCtr;
				}
				seatCtr++;
			}
			if (r == 0)
			{
				// Every row runs the same loop, so the seat count of row 0 holds for all rows.
				seatsPerRow = seatCtr;
			}
		}

		keyList = new List<string>(fanPositions.Keys);
	}

	/// <summary>
	/// Row 0 sits at y 2.28 and row 2 at 2.88. The x position is pushed outward by 0.1 on the left
	/// and by 0.3 on the right. A seat inside the skipped band has no entry, so this dictionary
	/// lookup throws for it.
	/// </summary>
	public static Vector3 GetFanPosition(int row, int seat)
	{
		float y = 2.28f + (row * 0.3f);
		float xPos = fanPositions[row + "-" + seat];
		return new Vector3(xPos + (xPos < 0 ? -0.1f : 0.3f), 0, y);
	}

	public static GameObject GenerateFan(SceneScript sceneScript, float scale, float offsetY, BackerFans backerFan)
	{
		if (keyList.Count == 0)
		{
			return null;
		}

		string chosenKey = keyList[UnityEngine.Random.Range(0,keyList.Count)];
		string[] chosenKeyBreak = chosenKey.Split(new char[] {'-'});
		int row = int.Parse(chosenKeyBreak[0]);

		// The key is removed so the seat cannot be handed out again until Init rebuilds the list.
		keyList.Remove(chosenKey);
		int seat = int.Parse(chosenKeyBreak[1]);

		GameObject fanGO = new GameObject();
		fanGO.name = "Fan - row " + row + " seat " + seat;
		fanGO.layer = LayerMask.NameToLayer("2D SPRITES");
		fanGO.transform.position = GetFanPosition(row, seat);
		fanGO.transform.eulerAngles = new Vector3(90f, 0,0);

		// Gives a value from 1 to 20, since the upper bound is excluded. It is drawn and stored
		// even for backer fans, whose sprite does not use it.
		int fanType = UnityEngine.Random.Range(1,FAN_TYPES+1);

		SpriteRenderer fanSR = fanGO.AddComponent<SpriteRenderer>();
		if (backerFan == BackerFans.NONE)
		{
			fanSR.sprite = GameResources.GetSprite(string.Format("fan{0}_e1",fanType));
		}
		else
		{
			fanSR.sprite = GameResources.GetSprite(string.Format("{0}_e1",backerFan.ToString()));
		}
		// Row 0 draws at -910, row 1 at -930 and row 2 at -950, so back rows are drawn behind
		// front rows.
		fanSR.sortingOrder = -910 - (row * FAN_TYPES);


		// Fans at x ≥ 0 get a negative x scale, which mirrors them horizontally.
		fanGO.transform.localScale = new Vector3((fanGO.transform.position.x < 0 ? scale : -scale), scale, scale);

		FanScript fs = fanGO.AddComponent<FanScript>();	

		fs.Type = fanType;


		fs.BackerFan = backerFan;
		fs.GameObject = fanGO;
		fs.SpriteRenderer = fanSR;
		fs.SceneScript = sceneScript;

		fs.Row = row;
		fs.Seat = seat;

		// This backer fan is never mirrored, whatever side it sits on, and is flagged
		// HasLeftRight.
		if (backerFan == BackerFans.erica_aaron)
		{
			fs.HasLeftRight = true;
			fanGO.transform.localScale = new Vector3(scale, scale, scale);
		}

		return fanGO;
	}
}
