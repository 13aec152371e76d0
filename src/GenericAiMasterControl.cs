/*
 * Commands a team through three fixed roles: the fastest player, the toughest remaining player,
 * and one other. Init picks these roles once for both teams. Each Update then gives every role a
 * command based on whether this team, the opponents or nobody holds the ball. Teammates beyond the
 * three roles never receive commands.
 */
using UnityEngine;
using System.Collections.Generic;
public class GenericAiMasterControl : AiMasterControl {
	List<Player> myTeam;
	List<Player> theirTeam;
	
	Player fastPlayer;
	Player medPlayer;
	Player brutePlayer;
	Player badFastPlayer;
	Player badMedPlayer;
	Player badBrutePlayer;
	
	/// <summary>
	/// Ranks the team by summed stats. Any role stays null when the team has too few players: one
	/// player fills only fast, and two leave med null.
	/// </summary>
	void setUpTeam(List<Player> team, out Player fast, out Player med, out Player brute){
		fast = null;
		foreach(Player p in team){
			// The strict less-than keeps the earlier player on a tie.
			if(fast == null || fast.MovementForce+fast.MaxSpeed < p.MovementForce+p.MaxSpeed)
				fast = p;
		}
		brute = null;
		foreach(Player p in team){
			// Brute is the highest AttackPoints + MaxHitPoints among everyone except the fast
			// player.
			if(p != fast){
				if(brute == null || brute.AttackPoints + brute.MaxHitPoints < p.AttackPoints + p.MaxHitPoints)
					brute = p;
			}
		}
		med = null;
		// Med is the last remaining player in list order, not a ranked choice.
		foreach(Player p in team){
			if(p != fast  && p != brute)
				med = p;
		}
	}
	
	public override void Init(bool homeTeam){
		isHomeTeam = homeTeam;
		myTeam = homeTeam ? CharacterManager.HomeTeam : CharacterManager.AwayTeam;
		theirTeam = homeTeam ? CharacterManager.AwayTeam : CharacterManager.HomeTeam;	
		setUpTeam(myTeam, out fastPlayer, out medPlayer, out brutePlayer);
		setUpTeam(theirTeam, out badFastPlayer, out badMedPlayer, out badBrutePlayer);
	}
	
	/// <summary>
	/// Roles are never recalculated, so they stay as chosen in Init.
	/// </summary>
	public void Update () {
		bool hasBall = false;
		Player playerWithTheBall = null;
		foreach(Player p in myTeam){
			if(p.HasBall){
				hasBall = true;
				playerWithTheBall = p;
			}
		}
		// With possession, fast and med score if holding and otherwise position to score. The
		// brute passes to fast, then med, and shoots only if neither exists. If not holding, the
		// brute attacks the opposing fast player.
		if(hasBall){
			if(fastPlayer != null){
				if(fastPlayer.HasBall){
					fastPlayer.SetAiCommand(AiScript.AiCommands.tryToScore, isHomeTeam, null);
				}else{
					fastPlayer.SetAiCommand(AiScript.AiCommands.positionToScore, isHomeTeam, null);
				}
			}
			if(brutePlayer != null){
				if(brutePlayer.HasBall){
					if(fastPlayer != null && fastPlayer != brutePlayer){
						brutePlayer.SetAiCommand(AiScript.AiCommands.passTo, isHomeTeam, fastPlayer);
					}else if (medPlayer != null && medPlayer != brutePlayer){
						brutePlayer.SetAiCommand(AiScript.AiCommands.passTo, isHomeTeam, medPlayer);
					}else{
						brutePlayer.SetAiCommand(AiScript.AiCommands.tryToScore, isHomeTeam, null);
					}
				}else{
					brutePlayer.SetAiCommand(AiScript.AiCommands.attack, isHomeTeam, badFastPlayer);
				}
			}
			if(medPlayer != null){
				if(medPlayer.HasBall){
					medPlayer.SetAiCommand(AiScript.AiCommands.tryToScore, isHomeTeam, null);
				}else{
					medPlayer.SetAiCommand(AiScript.AiCommands.positionToScore, isHomeTeam, null);
				}
			}
		}else{
			// Only the first opposing holder is used, because the loop breaks.
			bool theyHaveTheBall = false;
			foreach(Player p in theirTeam){
				if(p.HasBall){
					playerWithTheBall = p;
					theyHaveTheBall = true;
					break;
				}
			}
			if(theyHaveTheBall){
				if(fastPlayer != null){
					fastPlayer.SetAiCommand(AiScript.AiCommands.attack, isHomeTeam, playerWithTheBall);
				}
				if(brutePlayer != null){
					brutePlayer.SetAiCommand(AiScript.AiCommands.attack, isHomeTeam, playerWithTheBall);
				}
				if(medPlayer != null){
					medPlayer.SetAiCommand(AiScript.AiCommands.positionToScore, isHomeTeam, null);
				}
			}else{
				if(fastPlayer != null){
					fastPlayer.SetAiCommand(AiScript.AiCommands.getBall, isHomeTeam, null);
				}
				if(brutePlayer != null){
					// With the ball loose, the brute attacks the opposing fast player, or the
					// opposing brute if there is no fast player.
					brutePlayer.SetAiCommand(AiScript.AiCommands.attack, isHomeTeam, badFastPlayer != null ? badFastPlayer : badBrutePlayer);
				}
				if(medPlayer != null){
					medPlayer.SetAiCommand(AiScript.AiCommands.getBall, isHomeTeam, null);
				}
			}
		}
	}
}
