using UnityEngine;
using System.Collections.Generic;

// the brain of a team's CPU players: each subclass gives its team's AI players their commands
public abstract class AiMasterControl : MonoBehaviour
{
	protected bool isHomeTeam;

	// a human on this team who called for the ball (TeamManager.PassToMe): the ball carrier passes to him
	public Player PassToMe;

	public abstract void Init(bool homeTeam);

	public void NullifyPassToMe()
	{
		PassToMe = null;
	}

	// a call for the ball holds while its caller is still a human on this team and a teammate of his holds the ball;
	// once it doesn't, the call is dropped and the team's AI forget the pass target it gave them
	protected void ClearBadPassToMes(List<Player> team)
	{
		if (PassToMe == null)
		{
			return;
		}

		bool holds = false;
		if (team.Contains(PassToMe) && !PassToMe.IsAi)
		{
			foreach (Player p in team)
			{
				if (p != PassToMe && p.HasBall)
				{
					holds = true;
				}
			}
		}

		if (!holds)
		{
			NullifyPassToMe();
			foreach (Player p in team)
			{
				p.ClearAiPassToMe();
			}
		}
	}
}
