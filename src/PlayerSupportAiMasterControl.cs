/*
 * Commands an AI team that plays alongside a human, whose teammates Init flags with
 * AiSupportHuman. Update follows the same game-state branches as the other team controllers. In
 * open play, possession assigns two remembered roles: a support player who escorts or defends the
 * carrier, and a position player who guards. These two fields persist across frames and are
 * cleared when teammates are stood down from chasing the ball. Without possession, the nearest AI
 * teammate attacks the carrier and everyone else guards the goal.
 */
using UnityEngine;
using System.Collections;using System.Collections.Generic;

public class PlayerSupportAiMasterControl : AiMasterControl {
	//This class Gets my scripts, and issues commands through my ai masters.
	
	List<Player> myTeam;
	List<Player> theirTeam;
	
	TeamManager teamManager;
	
	/// <summary>
	/// Persist between frames so roles are not reshuffled every Update.
	/// </summary>
	Player supportPlayer;
	Player positionPlayer;
	
	/// <summary>
	/// Besides sending the nearest active AI teammate to attack, it first idles every teammate at
	/// level 1 or below. That leaves only the attacker with an active command from this call.
	/// </summary>
	Player sendClosestPlayerToAttack(Character target){
		Player closestPlayer = null;
		float closestDistance = float.MaxValue;
		float distance = 0;
		foreach(Player p in myTeam){
			if(GameGlobal.ActiveGame.CpuLevel <= 1){
				p.SetAiCommand(AiScript.AiCommands.dontDoNuthin, isHomeTeam, null);
			}
			if(p.gameObject.activeInHierarchy){
				distance = Vector3.Distance(p.Position,target.Position);
				if(distance < closestDistance && p.IsAi){
					closestDistance = distance;
					closestPlayer= p;
				}
			}
		}
		if(closestPlayer != null){
			closestPlayer.SetAiCommand(AiScript.AiCommands.attack,isHomeTeam,target);
		}
		return closestPlayer;
	}
	
	void playState(){
		bool theBallIsLoose = true;
		bool weHaveTheBall = false;
		bool theyHaveTheBall = false;
		
		Player ourGuyWithTheBall = null;
		
		foreach(Player p in myTeam){
			if(p.HasBall){
				weHaveTheBall = true;
				theBallIsLoose = false;
				ourGuyWithTheBall = p;
			}
		}
		Player theirGuyWithTheBall = null;
		foreach(Player p in theirTeam){
			if(p.HasBall){
				theBallIsLoose = false;
				theyHaveTheBall = true;
				theirGuyWithTheBall = p;
			}
		}
		Character loosePlayerWithBall = null;
		if(!weHaveTheBall && !theyHaveTheBall){
			foreach(Character c in CharacterManager.AllCharacters){
				if(c.HasBall){
					loosePlayerWithBall = c;
					theBallIsLoose = false;
					break;
				}
			}
		}		
		// Remembers the last teammate found with an attack command, to be promoted to support if
		// no support exists.
		Player attacker = null;
		if(weHaveTheBall){
			foreach(Player p in myTeam){
				if(p == ourGuyWithTheBall){
					
				}else if(p.GetAiCommand() == AiScript.AiCommands.getBall){
					// Standing a ball chaser down also clears both roles, so they are re-picked
					// from idle teammates below.
					p.SetAiCommand(AiScript.AiCommands.dontDoNuthin,isHomeTeam,null);
					supportPlayer = null;
					positionPlayer = null;
				}else if(p.GetAiCommand() == AiScript.AiCommands.attack){
					attacker = p;
				}
			}
			// A support player who now holds the ball can no longer support, so another is chosen.
			// The first idle non-carrier becomes support.
			if(supportPlayer == null || supportPlayer.HasBall){
				foreach(Player p in myTeam){
					if(p != ourGuyWithTheBall){
						if(p.GetAiCommand() == AiScript.AiCommands.dontDoNuthin){
							supportPlayer = p;
							supportPlayer.SetAiCommand(AiScript.AiCommands.protectCharacter,isHomeTeam,ourGuyWithTheBall);
							break;
						}
					}
				}
			}
			// The position player must differ from the carrier and the support. An escorting
			// teammate can also be taken.
			if(positionPlayer == null || positionPlayer.HasBall){
				foreach(Player p in myTeam){
					if(p != ourGuyWithTheBall && p != supportPlayer){
						if(p.GetAiCommand() == AiScript.AiCommands.dontDoNuthin || p.GetAiCommand() == AiScript.AiCommands.protectCharacter){
							positionPlayer = p;
							positionPlayer.SetAiCommand(AiScript.AiCommands.guardBetween,isHomeTeam,null);
							break;
						}
					}
				}
			}
			if(supportPlayer != null){
				if(ourGuyWithTheBall != null){
					// In midfield, the support attacks the nearest opponent if that opponent is
					// within 2 units of the carrier. Otherwise the support escorts the carrier.
					// Outside midfield it guards instead.
					if(ourGuyWithTheBall.PlayerMidfield){
						Player closestPlayer = null;
						float distance, closestDistance = float.MaxValue;
						foreach(Player p in theirTeam){
							distance = Vector3.Distance(ourGuyWithTheBall.transform.position,p.transform.position);
							if(closestPlayer == null || distance < closestDistance){
								closestDistance = distance;
								closestPlayer = p;
							}
						}
						// Example: opponents at 1.5 and 3 units give closestDistance 1.5, which is
						// below 2, so the support attacks the one at 1.5.
						if(closestPlayer != null && closestDistance < 2){
							supportPlayer.SetAiCommand(AiScript.AiCommands.attack, isHomeTeam, closestPlayer);
						}else{
							supportPlayer.SetAiCommand(AiScript.AiCommands.protectCharacter,isHomeTeam,ourGuyWithTheBall);
						}
					}else{
						supportPlayer.SetAiCommand(AiScript.AiCommands.guardBetween,isHomeTeam,null);
					}
				}
			}else if(attacker != null){
				// The existing attacker is converted into support.
				supportPlayer = attacker;
				supportPlayer.SetAiCommand(AiScript.AiCommands.protectCharacter,isHomeTeam,ourGuyWithTheBall);
			}else{
				// As a last resort, the last badly placed teammate becomes support.
				foreach(Player p in myTeam){
					if(p != ourGuyWithTheBall){
						//We are playing with 2 players, no one else is available to help...
						if(p.AiStatus == AiScript.AiStatuses.badAttackPosition){
							supportPlayer = p;
							supportPlayer.SetAiCommand(AiScript.AiCommands.protectCharacter,isHomeTeam,ourGuyWithTheBall);
						}
					}
				}

			}
			switch(ourGuyWithTheBall.AiStatus){
			  case AiScript.AiStatuses.shotBlocked:
			  case AiScript.AiStatuses.chargingShot:
				ourGuyWithTheBall.SetAiCommand(AiScript.AiCommands.positionToScore, isHomeTeam,null);
				break;
			  default:
				ourGuyWithTheBall.SetAiCommand(AiScript.AiCommands.tryToScore, isHomeTeam,null);
				break;
			}
			// Issued after the scoring command, so a pending pass request replaces it. Unlike
			// other team controllers, there is no dunk check here.
			if(PassToMe != null){
				ourGuyWithTheBall.SetAiCommand(AiScript.AiCommands.passTo,isHomeTeam,PassToMe);
			}
		}else{
			ClearBadPassToMes(myTeam);
			if(theBallIsLoose){
				foreach(Player p in myTeam){
					//everyBody! get the ball!
					p.SetAiCommand(AiScript.AiCommands.getBall, isHomeTeam,null);	
				}
			}else if(theyHaveTheBall){
				//Send In random team member (scaled by difficulty) to attack theyHaveTheBall
				Player closestPlayer = sendClosestPlayerToAttack(theirGuyWithTheBall);
				// Every teammate except the attacker guards. Unlike other team controllers, there
				// is no pressure condition and teammates already attacking are not kept.
				foreach(Player p in myTeam){
					if(p != closestPlayer){
						if(Vector3.Distance(p.Position,teamManager.MyGoal.transform.position) > 4){
							p.SetAiCommand(AiScript.AiCommands.positionToProtectGoal,isHomeTeam,null);
						}else{
							if(p.GetAiCommand() == AiScript.AiCommands.positionToProtectGoal){
								p.ResetAiStick();
							}
							p.SetAiCommand(AiScript.AiCommands.protectGoal,isHomeTeam,theirGuyWithTheBall);
						}
					}
				}
			}else if(loosePlayerWithBall != null && !(loosePlayerWithBall is Goalie)){
				foreach(Player p in myTeam){
					sendClosestPlayerToAttack(loosePlayerWithBall);
				}
			}
			foreach(Player p in myTeam){
				if(p.AiStatus == AiScript.AiStatuses.badAttackPosition){
					p.SetAiCommand(AiScript.AiCommands.positionToProtectGoal,isHomeTeam,null);
				}
				// Same odds as elsewhere: 4 in 11 per player per frame at level 0, and 1 in 11 at
				// level 1.
				if(GameGlobal.ActiveGame.CpuLevel <= 1 && Random.Range(0,11) > (GameGlobal.ActiveGame.CpuLevel+2)*3){
					p.SetAiCommand(AiScript.AiCommands.goInCirclesLikeAnAsshole, isHomeTeam,null);
				}
			}
		}
	}
	
	public override void Init(bool homeTeam){
		isHomeTeam = homeTeam;		
		myTeam = homeTeam ? CharacterManager.HomeTeam : CharacterManager.AwayTeam;
		theirTeam = homeTeam ? CharacterManager.AwayTeam : CharacterManager.HomeTeam;
		teamManager = homeTeam ? GameGlobal.SceneScript.HomeTeamManager : GameGlobal.SceneScript.AwayTeamManager;
		
		// Marks each teammate as supporting a human, which is what sets these teammates apart.
		foreach(Player p in myTeam){
			p.AiSupportHuman = true;
		}
	}
	
	public void Update () {

		switch(GameGlobal.SceneScript.GameState){
		  case SceneScript.GameStates.Playing:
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
				// After a goal, every non-winner returns to position. There is no distance test
				// and no attack when trailing.
				if(player.AnimationState != CharacterSpriteScript.AnimationStates.Winner){
					player.SetAiCommand(AiScript.AiCommands.goToPosition, isHomeTeam, null);						
				}else{
					player.SetAiCommand(AiScript.AiCommands.goInCirclesLikeAnAsshole, isHomeTeam, null);
				}
			}
			break;
		}
	}
}
