/*
 * Drives one computer-controlled team by issuing an AI command to each teammate every frame. Init
 * binds the team, the opposing team and the team manager for one side, and must run before Update.
 * Update branches on the game state and on which goalie holds the ball. In open play, playState
 * works out who has the ball and sends teammates to score, attack the carrier, guard the goal or
 * chase a loose ball. How aggressive they are scales with GameGlobal.ActiveGame.CpuLevel.
 */
using UnityEngine;
using System.Collections.Generic;

public class DemoAiMasterControl : AiMasterControl {
	//This class Gets my scripts, and issues commands through my ai masters.
	
	List<Player> myTeam;
	List<Player> theirTeam;
	
	TeamManager teamManager;
	
	/// <summary>
	/// Returns the nearest teammate that is active in the hierarchy and AI-controlled. Returns null
	/// when none qualifies, so callers must check for null.
	/// </summary>
	Player findClosestPlayer(Character target){
		Player closestPlayer = null;
		float closestDistance = float.MaxValue;
		float distance = 0;
		foreach(Player p in myTeam){
			if(p.gameObject.activeInHierarchy){
				distance = Vector3.Distance(p.Position,target.Position);
				// Distance is measured for human-controlled players too, but only AI players can
				// be picked, so a human teammate is never given orders here.
				if(distance < closestDistance && p.IsAi){
					closestDistance = distance;
					closestPlayer= p;
				}
			}
		}
		return closestPlayer;
	}
	
	/// <summary>
	/// Gives the nearest eligible teammate an attack command aimed at target and returns that
	/// teammate, or null if nobody qualified.
	/// </summary>
	Player sendClosestPlayerToAttack(Character target){
		Player closestPlayer = findClosestPlayer(target);
		if(closestPlayer != null){
			closestPlayer.SetAiCommand(AiScript.AiCommands.attack,isHomeTeam,target);
		}
		return closestPlayer;
	}
	
	void playState(){
		// The ball counts as loose until a holder turns up on either team or among all characters.
		// If several players report HasBall, the last one scanned is kept.
		bool theBallIsLoose = true;
		bool weHaveTheBall = false;
		bool theyHaveTheBall = false;
		
		Player ourGuyWithTheBall = null;
		Player theirGuyWithTheBall = null;
		
		foreach(Player p in myTeam){
			if(p.HasBall){
				weHaveTheBall = true;
				theBallIsLoose = false;
				ourGuyWithTheBall = p;
			}
		}
		foreach(Player p in theirTeam){
			if(p.HasBall){
				theBallIsLoose = false;
				theyHaveTheBall = true;
				theirGuyWithTheBall = p;
			}
		}
		Character loosePlayerWithBall = null;
		// Only when neither team holds the ball does this search every character, so a holder
		// outside both team lists, such as a goalie, is found.
		if(!weHaveTheBall && !theyHaveTheBall){
			foreach(Character c in CharacterManager.AllCharacters){
				if(c.HasBall){
					loosePlayerWithBall = c;
					theBallIsLoose = false;
					break;
				}
			}
		}
		
		if(weHaveTheBall){
			//Send Everyone not with the ball to either score or defend depending on game level
			foreach(Player p in myTeam){
				// Teammates still chasing the ball are stood down to idle, which makes them
				// eligible for the random attack picks below.
				if(p.GetAiCommand() == AiScript.AiCommands.getBall){
					p.SetAiCommand(AiScript.AiCommands.dontDoNuthin,isHomeTeam,null);	
				}
			}
			if(GameGlobal.ActiveGame.CpuLevel >= 2){
				// Random.Range with integers excludes its upper bound, so the index always lands
				// inside the list. At level 2 there is one random attack on an opponent; level 3
				// adds a second. Each only goes ahead if the chosen teammate is idle.
				Player randomPlayer = myTeam[Random.Range(0,myTeam.Count)];
				if(randomPlayer.GetAiCommand() == AiScript.AiCommands.dontDoNuthin)
					randomPlayer.SetAiCommand(AiScript.AiCommands.attack, isHomeTeam, theirTeam[Random.Range(0,theirTeam.Count)]);
					
				if(GameGlobal.ActiveGame.CpuLevel == 3){
					randomPlayer = myTeam[Random.Range(0,myTeam.Count)];
					if(randomPlayer.GetAiCommand() == AiScript.AiCommands.dontDoNuthin)
						randomPlayer.SetAiCommand(AiScript.AiCommands.attack, isHomeTeam, theirTeam[Random.Range(0,theirTeam.Count)]);
				}
			}
			// A dunk takes priority. Otherwise a blocked or charging carrier repositions, and any
			// other status shoots.
			if(ourGuyWithTheBall.CanDunk){
				ourGuyWithTheBall.SetAiCommand(AiScript.AiCommands.tryToDunk,isHomeTeam,null);
			}else{
				//Player really loves the ball
				switch(ourGuyWithTheBall.AiStatus){
				  case AiScript.AiStatuses.shotBlocked:
				  case AiScript.AiStatuses.chargingShot:
					ourGuyWithTheBall.SetAiCommand(AiScript.AiCommands.positionToScore, isHomeTeam,null);
					break;
				  default:
					ourGuyWithTheBall.SetAiCommand(AiScript.AiCommands.tryToScore, isHomeTeam,null);
					break;
				}
			}
			// Issued last, so a pending pass request replaces the scoring command given to the
			// carrier this frame.
			if(PassToMe != null){
				ourGuyWithTheBall.SetAiCommand(AiScript.AiCommands.passTo,isHomeTeam,PassToMe);
			}
		}else{
			// Stale pass requests are cleared whenever this team does not hold the ball.
			ClearBadPassToMes(myTeam);
			if(theBallIsLoose){
				foreach(Player p in myTeam){
					//everyBody! get the ball!
					p.SetAiCommand(AiScript.AiCommands.getBall,isHomeTeam,null);
				}
			}else if(theyHaveTheBall){
				//Send In random team member (scaled by difficulty) to attack theyHaveTheBall
				
				Player closestPlayer = null;
				// Pressure on the carrier happens only above level 1, when the ball is on our
				// side, or when we are trailing.
				if(GameGlobal.ActiveGame.CpuLevel > 1 || teamManager.BallOnOurSide || teamManager.Score < teamManager.TheirScore){
					closestPlayer = findClosestPlayer(theirGuyWithTheBall);
					if(closestPlayer != null){
						bool Shorthanded = false;
						// Attack at once if the carrier is shooting (level 1 and up) or we trail
						// at level 3. Otherwise attack only if the defender is already beyond the
						// carrier on the x axis, facing back toward the direction this side
						// defends.
						if((GameGlobal.ActiveGame.CpuLevel > 0 && theirGuyWithTheBall.IsShooting) ||
							(GameGlobal.ActiveGame.CpuLevel > 2 && teamManager.Score < teamManager.TheirScore)){
							Shorthanded = true;
						}else{
							if(isHomeTeam){
								// Example: the carrier is at x = 3 and the home defender is at x =
								// 3.2. Since 3.2 > 3.1, the defender attacks. At x = 3.05 it does
								// not.
								if(closestPlayer.Position.x > theirGuyWithTheBall.Position.x + .1f){
									Shorthanded = true;	
								}
							}else{
								if(closestPlayer.Position.x < theirGuyWithTheBall.Position.x - .1f){
									Shorthanded = true;		
								}
							}
						}
						if(Shorthanded){
							closestPlayer.SetAiCommand(AiScript.AiCommands.attack,isHomeTeam,theirGuyWithTheBall);
						}
					}
				}
				// The closest player is skipped even when it was not told to attack, so it keeps
				// whatever command it had.
				foreach(Player p in myTeam){
					//Just in case make sure every that does not have attack command protects the goal
					if(p != closestPlayer && p.GetAiCommand() != AiScript.AiCommands.attack){
						// More than 4 units from our goal means walk back first. Within that
						// radius the player guards the goal against the carrier.
						if(Vector3.Distance(p.Position,teamManager.MyGoal.transform.position) > 4){
							p.SetAiCommand(AiScript.AiCommands.positionToProtectGoal,isHomeTeam,null);
						}else{
							if(p.GetAiCommand() == AiScript.AiCommands.positionToProtectGoal){
								// The AI stick is reset on the switch from walking back to
								// guarding.
								p.ResetAiStick();
							}
							p.SetAiCommand(AiScript.AiCommands.protectGoal,isHomeTeam,theirGuyWithTheBall);
						}
					}
				}
			}else if(loosePlayerWithBall != null && !(loosePlayerWithBall is Goalie)){
				// The same call runs once per teammate with the same target. It sends the nearest
				// AI teammate after a non-goalie holder outside both teams.
				foreach(Player p in myTeam){
					sendClosestPlayerToAttack(loosePlayerWithBall);
				}
			}
			foreach(Player p in myTeam){		
				if(p.AiStatus == AiScript.AiStatuses.badAttackPosition){
					p.SetAiCommand(AiScript.AiCommands.positionToProtectGoal,isHomeTeam,null);
				}
				// Random.Range(0,11) yields 0 to 10. At level 0 the threshold is 6, so values 7 to
				// 10 give each player a 4 in 11 chance per frame to wander. At level 1 the
				// threshold is 9, leaving 1 in 11.
				if(GameGlobal.ActiveGame.CpuLevel <= 1 && Random.Range(0,11) > (GameGlobal.ActiveGame.CpuLevel+2)*3){
					p.SetAiCommand(AiScript.AiCommands.goInCirclesLikeAnAsshole, isHomeTeam,null);
				}
			}
		}
	}
	
	/// <summary>
	/// Chooses the home or away lists and team manager from homeTeam. The fields stay null until
	/// this runs.
	/// </summary>
	public override void Init(bool homeTeam){
		isHomeTeam = homeTeam;		
		myTeam = homeTeam ? CharacterManager.HomeTeam : CharacterManager.AwayTeam;
		theirTeam = homeTeam ? CharacterManager.AwayTeam : CharacterManager.HomeTeam;
		teamManager = homeTeam ? GameGlobal.SceneScript.HomeTeamManager : GameGlobal.SceneScript.AwayTeamManager;
	}
	
	public void Update () {

		// Game states other than Playing and Scored issue no commands.
		switch(GameGlobal.SceneScript.GameState){
		  case SceneScript.GameStates.Playing:
			// Our goalie holding the ball sends everyone to guard, or to walk back if they are
			// badly placed. Their goalie holding it spreads everyone to position.
			if(teamManager.MyGoalie != null && teamManager.MyGoalie.HasBall){
				//Send in random players to attack exhausted keeper || just sutiate with protect the goal;
				foreach(Player player in myTeam){
					if(player.AiStatus == AiScript.AiStatuses.badAttackPosition){
						player.SetAiCommand(AiScript.AiCommands.positionToProtectGoal,isHomeTeam,null);
					}else
						player.SetAiCommand(AiScript.AiCommands.protectGoal,isHomeTeam,null);
				}
			}else if(teamManager.TheirGoalie != null && teamManager.TheirGoalie.HasBall){
				//Send everybody to spread out on this side of the field
				foreach(Player player in myTeam){
					player.SetAiCommand(AiScript.AiCommands.goToPosition,isHomeTeam,null);
				}
			}else{
				playState();
			}
			break;
		  case SceneScript.GameStates.Scored:
			foreach(Player player in myTeam){
				// Players more than 2 units from centre on x walk to position, winners celebrate,
				// and the rest may attack.
				if(player.transform.position.x > 2 || player.transform.position.x < -2){
					player.SetAiCommand(AiScript.AiCommands.goToPosition, isHomeTeam, null);						
				}else if(player.AnimationState  == CharacterSpriteScript.AnimationStates.Winner){
					player.SetAiCommand(AiScript.AiCommands.goInCirclesLikeAnAsshole, isHomeTeam, null);
				}else{
					// A teammate attacks a random opponent only when we trail by more than 5. For
					// example, 2 against 8 gives 7 < 8. It also must not already be attacking.
					if(teamManager.Score + 5 < teamManager.TheirScore && player.GetAiCommand() != AiScript.AiCommands.attack){
						player.SetAiCommand(AiScript.AiCommands.attack, isHomeTeam, theirTeam[Random.Range(0,theirTeam.Count)]);
					}
				}
			}
			break;
		}
	}
}
