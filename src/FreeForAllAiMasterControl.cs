using UnityEngine;

/// <summary>
/// Free-for-all AI: it steers every player in CharacterManager.AllPlayers, not one team.
/// </summary>
public class FreeForAllAiMasterControl : AiMasterControl {
	
	TeamManager teamManager;
	Player charger;
	Player leader;//Person in 1st or 2nd place
	Player jerk;
	//This is the logic determining which player has placed 1st or 2nd
	int leaderPoints;
	int secondPlacePoints;
	Clock checkLeaderClock = new Clock(){TimeUntilTick = .4f};//Number of seconds for how often to update whoisplayingpoorly == whoisleading
	
	Clock jerkClock = new Clock();
	
	void playState(){
		// The charger is picked once and kept. AllPlayers must not be empty here or in newJerk.
		if(charger == null){
			charger = CharacterManager.AllPlayers[Random.Range(0,CharacterManager.AllPlayers.Count)];
		}
		bool theBallIsLoose = false;
		foreach(Ball b in GameGlobal.SceneScript.Balls){
			if(b.OwnerId == null && !b.WasScored){
				theBallIsLoose = true;
			}
		}
		
		foreach(Player p in CharacterManager.AllPlayers){
			if(p.HasBall){
				if(p.Position.x > p.A1PathPoint.x){
					p.SetAiCommand(AiScript.AiCommands.positionToScore,isHomeTeam,null);
				}else{
					//Player really loves the ball
					switch(p.AiStatus){
					  case AiScript.AiStatuses.shotBlocked:
					  case AiScript.AiStatuses.chargingShot:
						p.SetAiCommand(AiScript.AiCommands.positionToScore, isHomeTeam,null);
						break;
					  default:
						// Only the charger charges shots, and only when more than 2 units from the
						// hoop or when it is a Batsman.
						if(p == charger && (Vector3.Distance(p.Position, teamManager.TheirHoopPosition) > 2 || p.Type == Player.PlayerTypes.Batsman)){//These guys trow far away
							p.SetAiCommand(AiScript.AiCommands.chargeShotScore, isHomeTeam,null);
						}else
							p.SetAiCommand(AiScript.AiCommands.tryToScore, isHomeTeam,null);
						break;
					}
				}
			}else{
				switch(GameGlobal.ActiveGame.CpuLevel){
				  case 2:
				  case 3:
					bool needToPlayDecentEven = true;
					// A jerk goes after the leader only when the lead over second place exceeds 5
					// points at CPU level 2, or 2 points at level 3. At level 2, 12 against 6
					// qualifies but 11 against 6 does not.
					int pointsForJerk = GameGlobal.ActiveGame.CpuLevel == 2 ? 5 : 2;
					//if the player is not very skilled, and not 'kidding' (if there's thinking involved),
					//we just want to be neck and neck the whole game; feel free to pass the ball to the other 
					//players, tying the game at the end...
					if(leader != null && secondPlacePoints + pointsForJerk < leaderPoints){
						// newJerk leaves jerk null when it draws the leader, so a new draw happens
						// on the next pass.
						if(jerk == null){
							newJerk();
						}
						if(p == jerk){
							stopLeader(p);
							needToPlayDecentEven = false;
						}
					}
					if(needToPlayDecentEven)
						defaultBallGet(theBallIsLoose, p);
					break;
				  default:
					defaultBallGet(theBallIsLoose, p);
					break;
				}
			}
		}
	}
	/// <summary>
	/// Drawing the leader is rejected, not retried.
	/// </summary>
	void newJerk(){
		jerk = CharacterManager.AllPlayers[Random.Range(0,CharacterManager.AllPlayers.Count)];
		if(jerk == leader)
			jerk = null;
	}
	void defaultBallGet(bool looseBall, Player p){	
		if(looseBall){
			p.SetAiCommand(AiScript.AiCommands.getBall,isHomeTeam,null);
		}
	}
	void stopLeader(Player theJerk){
		if(leader == null){
			Debug.LogWarning("leader is null! returning");
			return;	
		}
		theJerk.AiAttackCharacter(leader);
	}
	public override void Init(bool homeTeam){
		isHomeTeam = homeTeam;		
		teamManager = GameGlobal.SceneScript.HomeTeamManager;
	}
	/// <summary>
	/// Leader tracking only rises: leaderPoints and secondPlacePoints never go down, even if a
	/// player loses points.
	/// </summary>
	public void Update () {
		checkLeaderClock.Update(Time.deltaTime);
		if(checkLeaderClock.Ticks > 0){
			//Update whos in 1st and who's in 2nd
			foreach(Player p in CharacterManager.AllPlayers){
				// A new leader pushes the old leading score into second place. This pass must run
				// before the second-place pass so that pass can skip the leader.
				if(p.MyPoints > leaderPoints){
					if(p != leader){
						leader = p;
						secondPlacePoints = leaderPoints;
					}
					leaderPoints = p.MyPoints;
				}
			}
			foreach(Player p in CharacterManager.AllPlayers){
				if(p != leader && p.MyPoints > secondPlacePoints){
					secondPlacePoints = p.MyPoints;
				}
			}
			checkLeaderClock.Reset();
		}
		jerkClock.Update(Time.deltaTime);
		// The jerk is redrawn after more than 13 ticks of jerkClock, even mid-attack.
		if(jerkClock.Ticks > 13){
			newJerk();
			jerkClock.Reset();
		}
		switch(GameGlobal.SceneScript.GameState){
		  case SceneScript.GameStates.Playing:
				playState();
			break;
		}	
	}
}
