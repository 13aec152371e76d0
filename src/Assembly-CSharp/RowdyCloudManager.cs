using System.Collections.Generic;
using UnityEngine;

// keeps the match's rowdy clouds (brawls): a fight turns into a brawl when its victim hits back at its attacker
// within FIGHT_MEMORY_TIME seconds; a cloud ends when its time is up
public static class RowdyCloudManager
{
	private const float FIGHT_MEMORY_TIME = 3f;

	private class Fight
	{
		public int AttackerId;
		public int VictimId;
		public float When;
	}

	private static List<RowdyCloudScript> clouds = new List<RowdyCloudScript>();
	private static List<Fight> fights = new List<Fight>();

	// the cloud leaves play at once (its scripts get no more updates this frame), its fighters come out
	private static void end(RowdyCloudScript cloud)
	{
		cloud.gameObject.SetActive(false);
		cloud.KillCloud();
	}

	// a fresh start (tip-off, end of quarter, end of game): clouds still up end now, past fights are forgotten
	public static void Init()
	{
		foreach (RowdyCloudScript cloud in clouds.ToArray())
		{
			if (cloud != null)
			{
				end(cloud);
			}
		}
		clouds.Clear();
		fights.Clear();
	}

	public static void Update()
	{
		foreach (RowdyCloudScript cloud in clouds.ToArray())
		{
			if (cloud == null)
			{
				clouds.Remove(cloud);
			}
			else if (cloud.TimeUp)
			{
				end(cloud);
			}
		}
	}

	public static void AddCloud(RowdyCloudScript cloud)
	{
		clouds.Add(cloud);
	}

	public static void RemoveCloud(RowdyCloudScript cloud)
	{
		clouds.Remove(cloud);
	}

	public static void AddFight(int attackerId, int victimId)
	{
		fights.RemoveAll(f => Time.time - f.When > FIGHT_MEMORY_TIME);

		if (fights.Exists(f => f.AttackerId == victimId && f.VictimId == attackerId))
		{
			fights.RemoveAll(f => f.AttackerId == attackerId || f.VictimId == attackerId || f.AttackerId == victimId || f.VictimId == victimId);
			GameGlobal.SceneScript.AddRowdyCloud(new List<int> { attackerId, victimId });
			return;
		}

		fights.Add(new Fight { AttackerId = attackerId, VictimId = victimId, When = Time.time });
	}

	public static GameObject GetCloudWithBallInIt()
	{
		foreach (RowdyCloudScript cloud in clouds)
		{
			if (cloud != null && cloud.HasBall)
			{
				return cloud.gameObject;
			}
		}
		return null;
	}
}
