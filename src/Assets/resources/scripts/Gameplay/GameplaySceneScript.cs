/*
 * Runs one match of the arena ball game as a per-frame state machine. Start calls init once, and
 * Update calls updateScene every frame. init builds both TeamManagers, cross-links their goals,
 * scans the pathfinding graph and spawns players, the referee and the scoreboard sign. updateScene
 * steps GameState from arena entry through tip-off, play, scoring pauses, period end, overtime or
 * sudden death and game over, calling checkForScores to turn scored balls into points. timeLeft,
 * scoreTimer, quarterUpTime, inOverTime and inSuddenDeath are shared between these methods and
 * together decide each transition.
 */
using UnityEngine;
using System.Collections.Generic;
using Pathfinding;

public class GameplaySceneScript : SceneScript {

	/// <summary>
	/// Seconds play stays paused after an ordinary score, and the pause before the period-end
	/// branch fires in PreQuarterUp.
	/// </summary>
	const float POST_SCORE_TIMER = 5.0f;
	/// <summary>
	/// Longer post-score pause used when the score completes a hat trick.
	/// </summary>
	const float POST_HAT_TRICK_TIMER = 10.0f;
	/// <summary>
	/// Multiplies the music volume level for the goTeam cheer played on a hat trick.
	/// </summary>
	const float GO_TEAM_VOLUME_MODIFIER = 1.4f;

	/// <summary>
	/// Seconds left in the period; it is counted down in Playing, and setPreQuarterUp sets it to 0.
	/// </summary>
	public float timeLeft;
	SignScript signScript;
	/// <summary>
	/// Every scoring event in order; the hat-trick check reads only the last three entries.
	/// </summary>
	List<ScoreData> scoreRecord = new List<ScoreData>();
	/// <summary>
	/// Counts down the post-score pause; once it drops below zero, checkForScores resets players
	/// or, in sudden death, ends the game.
	/// </summary>
	float scoreTimer;
	SpriteText spriteText;
	/// <summary>
	/// Ball types enabled for this game, filled in init; the tip-off ball is drawn from this list.
	/// </summary>
	List<Ball.Types> ballTypes = new List<Ball.Types>();
	/// <summary>
	/// Points per side since this scene loaded, passed to EndQuarter when the period closes.
	/// </summary>
	int homeTeamPointsScoredThisQuarter;
	int awayTeamPointsScoredThisQuarter;
	SpriteRenderer quarterEndText;
	/// <summary>
	/// Seconds spent in PreQuarterUp; 0 marks the first frame of that state.
	/// </summary>
	float quarterUpTime;
	/// <summary>
	/// Set by setPreQuarterUp when the last period ends tied; cleared when sudden death begins.
	/// </summary>
	bool inOverTime = false;
	bool inSuddenDeath = false;
	/// <summary>
	/// Spacing between countdown tick sounds; each tick resets it to 0.98 s.
	/// </summary>
	protected float timeUpTickTimer;
	
	//-----------------------------------------------------------------
	#region properties
	//-----------------------------------------------------------------

	public bool TimeUp {
		get{
			// Strictly below zero, so a timeLeft of exactly 0, as set by setPreQuarterUp, is not
			// time up.
			return timeLeft < 0;
		}
	}
	
	public override float TimeLeft {
		get{
			return timeLeft;
		}		
	}

	public int TimePassed {
		get{
			// Both values are truncated before subtracting, e.g. Time 120 and timeLeft 45.7 give
			// 120 - 45 = 75 seconds passed.
			return ((int)GameGlobal.Time - (int)timeLeft);
		}
	}
	
	public override bool IsSuddenDeath {
		get{
			return inSuddenDeath;
		}
	}
	
	#endregion
	
	//-----------------------------------------------------------------
	#region private / protected functions
	//-----------------------------------------------------------------

	void unleashGoalies() {
		// take off the cages
		GameObject go = HomeTeamManager.MyGoal;
		// Deactivates every child of each goal whose name starts with "Bear", so the goalies can
		// leave their cages for sudden death.
		foreach (Transform t in go.transform) {
			if (t.name.StartsWith("Bear")) {
				t.gameObject.SetActive(false);
			}
		}
		go = AwayTeamManager.MyGoal;
		foreach (Transform t in go.transform) {
			if (t.name.StartsWith("Bear")) {
				t.gameObject.SetActive(false);
			}
		}
	}

	bool checkForSuddenDeath() {
		// True only when the game enables sudden death, regulation ended tied (inOverTime) and the
		// final period has been reached.
		return (GameGlobal.ActiveGame.SuddenDeathOvertime && inOverTime && (GameGlobal.ActiveGame.QuarterNumber >= GameGlobal.ActiveGame.NumberOfHalftimes));
	}

	void endGame(TeamManager winningTeamManager, TeamManager losingTeamManager) {

		// Winners dance, losers play the losing animation and leave, and every character drops the
		// ball and is barred from carrying it again.
		winningTeamManager.VictoryDance();
		foreach (Player player in losingTeamManager.Team) {
			player.SetAnimationState(AnimationActionManager.Actions.Losing, CharacterSpriteScript.AnimationStates.Loser);
			player.ExitArena();
		}
		foreach (Character c in CharacterManager.AllCharacters) {
			c.CanCarryBall = false;
			c.LoseBall(Vector3.zero);
		}
	}

	#endregion
	
	//-----------------------------------------------------------------
	#region protected functions
	//-----------------------------------------------------------------
	
	protected override void init() {
		
		// Ball types are scanned by index 0 to 6 and kept only if BallActive flags them on.
		commonInit();

		for (int i = 0; i < 7; i++) {
			if (GameGlobal.ActiveGame.BallActive[(Ball.Types)i]) {
				ballTypes.Add((Ball.Types)i);
			}
		}
		initDunkery();
		
		GameObject goTextHolder = GameObject.Find("Text");
		goTextHolder.transform.localScale = new Vector3(scale, scale, scale);
		
		// The period-end banner stays hidden and is drawn above everything until PreQuarterUp
		// gives it a sprite.
		quarterEndText = goTextHolder.GetComponent<SpriteRenderer>();
		quarterEndText.enabled = false;
		quarterEndText.sortingOrder = 9999;

		HomeTeamManager = gameObject.AddComponent<TeamManager>();
		HomeTeamManager.Init(true, 0, scene3d, this);	
		AwayTeamManager = gameObject.AddComponent<TeamManager>();
		AwayTeamManager.Init(false, 0, scene3d, this);	

		// Each team's TheirGoal must be the other team's MyGoal before the goal and hoop positions
		// below are computed from it.
		HomeTeamManager.TheirGoal = AwayTeamManager.MyGoal;
		HomeTeamManager.TheirGoalScript = HomeTeamManager.TheirGoal.transform.Find("goalScript object").GetComponent<GoalScript>();
		AwayTeamManager.TheirGoal = HomeTeamManager.MyGoal;
		AwayTeamManager.TheirGoalScript = AwayTeamManager.TheirGoal.transform.Find("goalScript object").GetComponent<GoalScript>();

		HomeTeamManager.SetTheirGoalPositions();
		HomeTeamManager.SetMyHoopPosition();
		AwayTeamManager.SetTheirGoalPositions();
		AwayTeamManager.SetMyHoopPosition();

		removePlayerWalls();
		ClearMeshRenderer(FrontWall.gameObject);

		// disable both goal boxes so we can feed the pathfinder an accurate map without any goal boxes as obstacles, which screws up the path
		HomeTeamManager.SetGoalieBoxEnabled(false);
		AwayTeamManager.SetGoalieBoxEnabled(false);
		HomeTeamManager.SetDunkZoneEnabled(false);
		AwayTeamManager.SetDunkZoneEnabled(false);

		// disable the center GoalieWall because we want to allow people to walk through it
		Transform goalieWall = scene3d.transform.Find("Playfield/3D Center Goalie Wall");
		goalieWall.gameObject.SetActive(false);

		// scan the map which won't include the goal boxes or center goalie wall as obstacles.
		pathfindingInit();

		// re-enable the goal boxes
		HomeTeamManager.SetGoalieBoxEnabled(true);
		AwayTeamManager.SetGoalieBoxEnabled(true);
		HomeTeamManager.SetDunkZoneEnabled(true);
		AwayTeamManager.SetDunkZoneEnabled(true);

		// re-enabled the GoalieWall
		goalieWall.gameObject.SetActive(true);

		bool shouldRandomAssign = false;
		// Players are assigned at random only when no controllers were assigned beforehand.
		if (GameGlobal.AssignedControllers.Count == 0) {
			shouldRandomAssign = true;
		}
		HomeTeamManager.AddPlayers(shouldRandomAssign, 2);
		AwayTeamManager.AddPlayers(shouldRandomAssign, 2);

		// The goalies are read after AddPlayers has run.
		HomeTeamManager.TheirGoalie = AwayTeamManager.MyGoalie;
		AwayTeamManager.TheirGoalie = HomeTeamManager.MyGoalie;
		
		bool humanHomeTeamExists = false;
		// A team with any human gets a support AI controller; an all-AI team gets the demo
		// controller.
		foreach (Player p in HomeTeamManager.Team) {
			if (!p.IsAi) {
				humanHomeTeamExists = true;
				break;
			}
		}
		if (humanHomeTeamExists) {
			HomeTeamManager.AiMasterControlSetter = gameObject.AddComponent<PlayerSupportAiMasterControl>();
		}
		else {
			HomeTeamManager.AiMasterControlSetter = gameObject.AddComponent<DemoAiMasterControl>();
		}
		
		bool humanAwayTeamExists = false;
		foreach (Player p in AwayTeamManager.Team) {
			if (!p.IsAi) {
				humanAwayTeamExists = true;
				break;
			}
		}
		if (humanAwayTeamExists) {
			AwayTeamManager.AiMasterControlSetter = gameObject.AddComponent<PlayerSupportAiMasterControl>();
		}
		else {
			AwayTeamManager.AiMasterControlSetter = gameObject.AddComponent<DemoAiMasterControl>();
		}

		AddNpc(NPC.NpcTypes.Ref);
		
		// The configured period length is truncated to whole seconds.
		timeLeft = (int)GameGlobal.Time;
		
		GameObject goSign = Object.Instantiate(GameResources.GetMiscPrefab("Sign"));
		signScript = goSign.GetComponent<SignScript>();
		
		int startingHomeTeamScore = GameGlobal.ActiveGame.HomeTeamScore;
		int startingAwayTeamScore = GameGlobal.ActiveGame.AwayTeamScore;
		int initialHomeTeamSignScore = startingHomeTeamScore;
		int initialAwayTeamSignScore = startingAwayTeamScore;
		// On the first period with nonzero carried-in scores, the sign starts at 0 and is then
		// given the starting scores through SetSignScores, the call the scoring path also uses.
		bool bSigInitScores = GameGlobal.ActiveGame.QuarterNumber == 0 && (startingHomeTeamScore > 0 || startingAwayTeamScore > 0);
		if (bSigInitScores) {
			initialHomeTeamSignScore = 0;
			initialAwayTeamSignScore = 0;
		}
		signScript.Init(new Vector3(0, 0, 2.28f), scale, cameraComponent.transform, GameGlobal.ActiveGame.GetColorSet(true).PrimaryIcon, GameGlobal.ActiveGame.GetColorSet(false).PrimaryIcon, initialHomeTeamSignScore, initialAwayTeamSignScore);
		if (bSigInitScores) {
			if (startingHomeTeamScore > 0) {
				signScript.SetSignScores(true, startingHomeTeamScore);
			}
			if (startingAwayTeamScore > 0) {
				signScript.SetSignScores(false, startingAwayTeamScore);
			}
		}
		RandomEvent.InitEvents();
		arenaAudioScript.Play(ArenaAudioScript.Sounds.crowd, 0, -1);

		GameGlobal.SceneScript.ClearMeshRenderers();

		// set the player colors
		foreach (Player p in CharacterManager.AllPlayers) {
			p.ColorPrimary = GameGlobal.ActiveGame.GetColorSet(p.IsHomeTeam).Primary;
			p.ColorSecondary = GameGlobal.ActiveGame.GetColorSet(p.IsHomeTeam).Secondary;
			p.ColorPrimaryShine = GameGlobal.ActiveGame.GetColorSet(p.IsHomeTeam).PrimaryShine;
			p.ColorSecondaryShine = GameGlobal.ActiveGame.GetColorSet(p.IsHomeTeam).SecondaryShine;
			p.SetSpriteColors();
		}

		initGameStats();
	}
	
	protected override bool updateScene() {

		// Nothing below runs while the base scene is not playing or the game is paused, so no
		// timers advance.
		bool isScenePlaying = base.updateScene();
		if (!isScenePlaying) {
			return false;
		}
		if (Paused) {
			return false;
		}
		DebugFansExcitementLevel = arenaScript.DebugFansExcitementLevel;
		DebugCheerVolume = arenaScript.DebugCheerVolume;

		// In sudden death the clock shows 0:00. While the score is tied, scoreTimer is pinned at
		// 30 every frame so the post-score countdown never ends; after the deciding score,
		// checkForScores sets it to 5 or 10 and lets it run out.
		if (inSuddenDeath) {
			if ((GameGlobal.ActiveGame.HomeTeamScore != GameGlobal.ActiveGame.AwayTeamScore)) {
				// we have a winner and the game is over, do nothing
			}
			else {
				// we need someone to score to win.  Do nothing when playing.
				scoreTimer = 30.0f;
				signScript.SetTimeLeft(0, 0);
			}
		}
		else {
			// The second argument is hundredths, e.g. timeLeft 12.345 gives 12 and 1234.5 % 100 =
			// 34.5, truncated to 34.
			signScript.SetTimeLeft((int)(timeLeft), (int)((timeLeft*100) % 100));
			RandomEvent.Types randomEventType = RandomEvent.GetRandom();
			// One random event type is drawn each frame and created only if it is due at the
			// current TimePassed.
			if (RandomEvent.TimeForEvent(randomEventType, TimePassed)) {
				RandomEvent.Create(this, arenaScript, randomEventType);
			}
		}

		switch (GameState) {
		case GameStates.Initializing:
			if (transitionShouldOpen) {
				break;
			}
			// make sure every permuteable object has been calculated
			if (!AstarPath.active.isScanning) {
				if (SceneSelectorScript.PlayAnthem() && GameGlobal.ActiveGame.QuarterNumber == 0) {
					arenaAudioScript.Play(ArenaAudioScript.Sounds.anthem, 1.0f, GlobalOptions.MusicVolumeLevel);
				}
				RowdyCloudManager.Init();
				GameState = GameStates.PlayersEnterArena;
				quarterUpTime = 0;
			}
			break;
		case GameStates.PlayersEnterArena:
			SendPlayersToStartPositions();
			arenaScript.UpdateFans(Vector3.zero);
			break;
		case GameStates.PlayersToPosition:
			cameraScript.LockToCenter();
			DrawPlayerOffscreenBubbles = false;
			// straggler who got behind the centergoalie wall:
			if (cameraScript.IsCentered) {
				const float overshootBuffer = 1.3f;
				foreach (Player p in CharacterManager.AllPlayers) {
					if (p.IsOnCamera != Character.CameraVisibilities.On) {
						if (p.IsOnCamera == Character.CameraVisibilities.OffLeft) {
							if (p.Position.x < AwayTeamManager.TheirHoopPosition.x - overshootBuffer) {
								p.transform.position = new Vector3(AwayTeamManager.TheirHoopPosition.x - 1.0f, p.Position.y, p.Position.z > 0 ? 2 : -2);
								p.Destination = p.Destination;
								continue;
							}
						}
						if (p.IsOnCamera == Character.CameraVisibilities.OffRight) {
							if (p.Position.x > HomeTeamManager.TheirHoopPosition.x + overshootBuffer) {
								p.transform.position = new Vector3(HomeTeamManager.TheirHoopPosition.x + 1.0f, p.Position.y, p.Position.z > 0 ? 2 : -2);
								p.Destination = p.Destination;
							}
						}
					}
				}
			}
			break;
		case GameStates.Anthem:
		case GameStates.AllReady:
			if (transitionShouldOpen) {
				break;
			}
			startTimer += Time.deltaTime;
			arenaScript.UpdateFans(Vector3.zero);
			// Waits 4 seconds on the first period when the anthem plays, otherwise 1 second; until
			// then the state is held at Anthem.
			if (startTimer > (GameGlobal.ActiveGame.QuarterNumber == 0 && SceneSelectorScript.PlayAnthem() ?
			                  4.0f : 1.0f)) {
				// Tip-off is set up only when no ball exists yet, then characters freeze facing
				// centre.
				if (Balls.Count == 0) {
					
					TransitionScript.GetScript().SetMedallionSprite(TransitionScript.Medallions.ssdt);

					arenaScript.SetFloorPhysics();

					GameState = GameStates.TipOff;
					FreezeCharacters();
					RowdyCloudManager.Init();
					HomeTeamManager.AllFaceBall();
					AwayTeamManager.AllFaceBall();

					// Music resumes only if none of the three music tracks is already playing.
					if (!arenaAudioScript.IsPlaying(ArenaAudioScript.Sounds.gameplayMusic)
					    && !arenaAudioScript.IsPlaying(ArenaAudioScript.Sounds.hamboneyMusic)
					    && !arenaAudioScript.IsPlaying(ArenaAudioScript.Sounds.marchingBand)) {
						ResumeMusic();
					}
				}
			}
			else {
				GameState = GameStates.Anthem;
			}
			cameraScript.UnlockFromCenter();
			DrawPlayerOffscreenBubbles = true;
			quarterEndText.enabled = false;
			break;
		case GameStates.TipOff:
			if (Balls.Count == 0) {
				// Random.Range with ints excludes the maximum, so the index always falls inside
				// ballTypes. The ball appears above centre and is pushed up.
				Ball tipOffBall = addBall(ballTypes[Random.Range(0, ballTypes.Count)], new Vector3(0, 1, 0));
				tipOffBall.GetComponent<Rigidbody>().AddForce(new Vector3(0, 50, 0));
			} 
			else if (!Balls[0].MarkedForDeletion) {
				// Play starts once someone holds the tip-off ball or it lands, and characters
				// unfreeze then.
				if (Balls[0].OwnerId.HasValue || Balls[0].HitFloor) {
					FollowBall(Balls[0]);
					GameState = GameStates.Playing;
					UnfreezeCharactersAndBalls();
				}
			}
			break;
		case GameStates.Playing:
			checkForScores();
			if (!inSuddenDeath) {
				timeLeft -= Time.deltaTime;
				if (timeUpTickTimer > 0) {
					timeUpTickTimer -= Time.deltaTime;
				}
				if (TimeUp) {
					// if the ball is in the air and not in someone's possession, wait for it settle down
					if ((GetBall(0) != null) && (!GetBall(0).OnFloor) && (GetBall(0).OwnerId == null)) {
					}
					else if (!signScript.UpdatingScores) {
						setPreQuarterUp();
					}
				}
				else {
					// Ticks play under about 10 s, at most once per 0.98 s. Rounding picks the
					// sound, e.g. 9.6 rounds to 10 and plays tick 1; rounded values 0 to 2 play
					// nothing but still reset the spacing.
					if (timeUpTickTimer <= 0 && timeLeft < 10.02f) {
						switch ((int)Mathf.Round(timeLeft)) {
						case 9:
						case 10:
							arenaAudioScript.Play(ArenaAudioScript.Sounds.timeuptick1, 0, -1);
							break;
						case 7:
						case 8:
							arenaAudioScript.Play(ArenaAudioScript.Sounds.timeuptick2, 0, -1);
							break;
						case 5:
						case 6:
							arenaAudioScript.Play(ArenaAudioScript.Sounds.timeuptick3, 0, -1);
							break;
						case 3:
						case 4:
							arenaAudioScript.Play(ArenaAudioScript.Sounds.timeuptick4, 0, -1);
							break;
						}
						timeUpTickTimer = .01f * 98;
					}
				}
			}

			// The camera follows the first ball unless it has been scored; a rowdy cloud holding
			// the ball overrides that target.
			Ball b = GetBall(0);
			if (b != null) {
				if (Balls.Count > 0 && !b.WasScored) {
					FollowBall(b);
				}
				GameObject cloudWithBall = RowdyCloudManager.GetCloudWithBallInIt();
				if (cloudWithBall != null) {
					FollowGameObject(cloudWithBall);
				}
				arenaScript.UpdateFans(b.Position);
			}
			break;
		case GameStates.Scored:
			// The scoring pause keeps calling checkForScores so scoreTimer runs down and play
			// resets.
			checkForScores();
			arenaScript.UpdateFans(cameraScript.transform.position);
			break;
		case GameStates.PreQuarterUp:
			// First frame of period end: every ball is dropped and marked for deletion and the
			// horn sounds. Players are sent out of the arena unless sudden death is about to
			// start.
			if (quarterUpTime == 0) {
				foreach (Character c in CharacterManager.AllCharacters) {
					c.LoseBall(Vector3.zero);
				}
				foreach (Ball ball in Balls) {
					ball.SetMarkedForDeletion();
				}
				arenaAudioScript.Play(ArenaAudioScript.Sounds.horn, 0, GlobalOptions.SoundVolumeLevel * HORN_VOLUME_MODIFIER);
				if (checkForSuddenDeath()) {
					// handled by TransitionScript that will be called when we are done demonstrating
				}
				else {
					cameraScript.LockToCenter();
					removePlayerWalls();
					foreach (Character c in CharacterManager.AllCharacters) {
						c.LoseBall(Vector3.zero);
						c.SetEndRoundState();
					}
					foreach (Player p in CharacterManager.AllPlayers) {
						p.ExitArena();
					}
				}
				if (inOverTime) {
					quarterEndText.sprite = GameResources.GetSprite("overtime");
					quarterEndText.enabled = true;
				}
				else if (GameGlobal.ActiveGame.QuarterNumber < GameGlobal.ActiveGame.NumberOfHalftimes) {
					quarterEndText.sprite = GameResources.GetSprite("endofquarter");
					quarterEndText.enabled = true;
				}
				else {
					// set quarterUpTime so it will immediately drop into the next state
					quarterUpTime = POST_SCORE_TIMER;
				}
			}
			else if (quarterUpTime > POST_SCORE_TIMER) {
				// Sudden death keeps the players on the field, frees the goalies and sends
				// everyone back to position for untimed play.
				if (checkForSuddenDeath()) {
					// sudden death overtime
					unleashGoalies();
					SendPlayersToStartPositions();
					gameStats.SuddenDeathReached = true;
					commonGamePlayMidGameStats();
					GameState = GameStates.PlayersToPosition;
					quarterUpTime = 0;
					inOverTime = false;
					inSuddenDeath = true;
				}
				else if (!inOverTime && GameGlobal.ActiveGame.QuarterNumber >= GameGlobal.ActiveGame.NumberOfHalftimes) {
					SendPlayersToStartPositions();
					GameState = GameStates.PreGameOver;
				}
				else if (!inSuddenDeath && TransitionScript.GetScript().State == TransitionScript.States.opened) {
					TransitionScript.GetScript().CloseTransition("", "");
				}
			}
			if (TransitionScript.GetScript().State == TransitionScript.States.closed) {
				GameState = GameStates.QuarterUp;
			}
			quarterUpTime += Time.deltaTime;
			arenaScript.SetFanExcitementLevel(Fans.ExcitementLevels.Excited);
			arenaScript.UpdateFans(cameraScript.transform.position);
			break;
		case GameStates.QuarterUp:
			arenaScript.SetFanExcitementLevel(Fans.ExcitementLevels.Excited);
			arenaScript.UpdateFans(cameraScript.transform.position);
			// Records the period's points and loads the halftime screen scene.
			GameGlobal.ActiveGame.EndQuarter(homeTeamPointsScoredThisQuarter, awayTeamPointsScoredThisQuarter);
			RowdyCloudManager.Init();
			Application.LoadLevel((int)GameGlobal.SceneIds.HalftimesScreen);
			break;
		case GameStates.PreGameOver:
			RowdyCloudManager.Init();
			removePlayerWalls();
			Metrics.LogToDisk();
			// Spawns the trophy and assigns win and lose states before GameState becomes GameOver,
			// so this branch runs once.
			SetPlayersWinLose();
			cameraScript.LockToCenter();
			GameState = GameStates.GameOver;
			arenaScript.UpdateFans(cameraScript.transform.position);
			endGameStats();
			break;
		case GameStates.GameOver:
			foreach (Player p in CharacterManager.AllPlayers) {
				// Any player pressing start, or the space key, leaves for the post-game scene.
				if (p.StartButtonPressed(true, true) || Input.GetKey(KeyCode.Space)) {
					SceneSelectorScript.PostGameSceneChange();
				}
			}
			arenaScript.SetFanExcitementLevel(Fans.ExcitementLevels.Excited);
			arenaScript.UpdateFans(cameraScript.transform.position);
			break;
		}

		return true;
	}
	
	protected override void checkForScores() {
		// The exact-zero test is checked only after subtracting, so normally the timer steps from
		// positive straight to negative.
		if (scoreTimer > 0) {
			scoreTimer -= Time.deltaTime;
			if (scoreTimer == 0) {
				scoreTimer = -1;
			}
		}
		Ball b = null;
		
		// Only the first ball that was scored or is marked for deletion is handled in each call.
		foreach (Ball ball in Balls) {
			if (ball.WasScored || ball.MarkedForDeletion) {
				b = ball;
				break;
			}
		}
		if (b != null) {
			foreach (Character c in CharacterManager.AllCharacters) {
				c.LoseBall(Vector3.zero);
			}
			PauseMusic();

			bool hatTrick = false;

			// A ball marked for deletion still makes everyone drop the ball and pauses the music,
			// but it adds no points.
			if (!b.MarkedForDeletion) {
				if (!b.ScoreAdded) {
					int prevHomeTeamScore = GameGlobal.ActiveGame.HomeTeamScore;
					int prevAwayTeamScore = GameGlobal.ActiveGame.AwayTeamScore;

					int pointsScored = 0;
					// Undefined or any other goal type leaves pointsScored at 0.
					switch (b.GoalType) {
					case GoalAreaScript.GoalTypes.Net:
						pointsScored = GameGlobal.ActiveGame.PointsPerNet;
						break;
					case GoalAreaScript.GoalTypes.Field1:
					case GoalAreaScript.GoalTypes.Field2:
						pointsScored = GameGlobal.ActiveGame.PointsPerFieldGoal;
						break;
					case GoalAreaScript.GoalTypes.Hoop1:
					case GoalAreaScript.GoalTypes.Hoop2:
						pointsScored = GameGlobal.ActiveGame.PointsPerHoop;
						break;
					case GoalAreaScript.GoalTypes.Dunk:
						pointsScored = GameGlobal.ActiveGame.PointsPerDunk;
						break;
					}
					// b.HomeTeamScore names the side credited with the points, and the lights
					// flash at the opposing team's goal. A lead above 15 after the score, e.g. 30
					// to 14, starts the crowd wave.
					if (b.HomeTeamScore) {
						homeTeamPointsScoredThisQuarter += pointsScored;
						GameGlobal.ActiveGame.HomeTeamScore += pointsScored;
						AwayTeamManager.FlashGoalLights();
						if (GameGlobal.ActiveGame.HomeTeamScore - GameGlobal.ActiveGame.AwayTeamScore > 15) {
							arenaScript.DoWave(true);
							if (HomeTeamManager.HumansOnTeam > 0) {
								gameStats.DidTheWave = true;
							}
						}
					}
					else {
						awayTeamPointsScoredThisQuarter += pointsScored;
						GameGlobal.ActiveGame.AwayTeamScore += pointsScored;
						HomeTeamManager.FlashGoalLights();
						if (GameGlobal.ActiveGame.AwayTeamScore - GameGlobal.ActiveGame.HomeTeamScore > 15) {
							arenaScript.DoWave(false);
							if (AwayTeamManager.HumansOnTeam > 0) {
								gameStats.DidTheWave = true;
							}
						}
					}
					b.SetScored(pointsScored, 0);
					signScript.SetSignScores(b.HomeTeamScore, pointsScored);
					GameState = GameStates.Scored;
					bool correctGoaling = true;
					Player scoringPlayer = null;
					if (b.LastCharacterToHaveBall != null) {
						if (b.LastCharacterToHaveBall is Player) {
							scoringPlayer = (Player)b.LastCharacterToHaveBall;
						}
						ScoreData sd = new ScoreData();
						sd.characterId = b.LastCharacterToHaveBall.CharacterId;
						sd.points = pointsScored;
						// A goal is correct only if the last holder's team matches the credited
						// side. Otherwise a Player who made it goofs up and the ball is flagged as
						// a wrong goal.
						if ((b.HomeTeamScore && b.LastCharacterToHaveBall.Team == Character.Teams.Home)
						    || (!b.HomeTeamScore && b.LastCharacterToHaveBall.Team == Character.Teams.Away)) {
							sd.correctGoal = true;
							b.LastCharacterToHaveBall.Scored(pointsScored, b.GoalType);
						}
						else {
							correctGoaling = false;
							if (scoringPlayer != null) {
								scoringPlayer.GoofUp();
								b.WrongGoal = true;
							}
						}
						scoreRecord.Add(sd);
						if (scoreRecord.Count >= 3) {
							hatTrick = true;
							// A hat trick needs the last three records to be correct goals by this
							// same character.
							for (int i = scoreRecord.Count-3; i < scoreRecord.Count; i++) {
								// check to see if the last three board entries were correct goal point scorings for the same player
								if (b.LastCharacterToHaveBall.CharacterId != (scoreRecord[i]).characterId || !(scoreRecord[i]).correctGoal) {
									hatTrick = false;
									break;
								}
							}
							if (hatTrick && scoringPlayer != null) {
								scoringPlayer.HatTricks++;
							}
						}
					}
					if (correctGoaling) {
						arenaAudioScript.Play(ArenaAudioScript.Sounds.horn, 0.5f, GlobalOptions.SoundVolumeLevel * HORN_VOLUME_MODIFIER);
						arenaAudioScript.Play(ArenaAudioScript.Sounds.crowd, 0.1f, -1);
						arenaScript.SetFanExcitementLevel(Fans.ExcitementLevels.Excited);
						// The buzzer-winner stat needs a human scorer in a game not against
						// humans, on an at-the-buzzer ball, whose side was tied or behind before
						// the goal and ahead after it.
						if (!gameStats.GameVsHuman && b.AtTheBuzzer
						    && scoringPlayer != null && !scoringPlayer.IsAi) {
							if ((scoringPlayer.IsHomeTeam
							     && prevHomeTeamScore <= prevAwayTeamScore
							     && GameGlobal.ActiveGame.HomeTeamScore > GameGlobal.ActiveGame.AwayTeamScore)
							    || (!scoringPlayer.IsHomeTeam
							        && prevAwayTeamScore <= prevHomeTeamScore
							        && GameGlobal.ActiveGame.HomeTeamScore < GameGlobal.ActiveGame.AwayTeamScore)) {
								gameStats.HumanGoalAtTheBuzzerFTW = true;
							}
						}
					}
					else {
						arenaAudioScript.Play(ArenaAudioScript.Sounds.ohNo, 0.5f, -1);
						arenaScript.SetFanExcitementLevel(Fans.ExcitementLevels.Angry);
					}
					if (hatTrick) {
						scoreTimer = POST_HAT_TRICK_TIMER;
						arenaAudioScript.Play(ArenaAudioScript.Sounds.goTeam, 1.0f, GlobalOptions.MusicVolumeLevel * GO_TEAM_VOLUME_MODIFIER);
						HatTrick.ThrowHats(b.HomeTeamScore, arenaScript);
						// log the hattricker for the sideline ref to call out
						scoreRecord.Add(new ScoreData());
						arenaScript.SetFanExcitementLevel(Fans.ExcitementLevels.Bonkers);
					}
					else {
						scoreTimer = POST_SCORE_TIMER;
					}
				}

				// WeScored is cleared on every pass with a scored ball and set only in the
				// one-time block below, so it stays true only until the next pass.
				HomeTeamManager.WeScored = false;
				AwayTeamManager.WeScored = false;
				
				// Runs once per ball, after the ball reports it is ready to reset: victory dance,
				// camera moved to the last holder, and goal type cleared.
				if (!b.ScoreLogged && b.BallScoredResetReady) {
					b.ScoreLogged = true;
					// only the first ball to score counts
					if (b.HomeTeamScore) {
						HomeTeamManager.VictoryDance();
						HomeTeamManager.WeScored = true;
					}
					else {
						AwayTeamManager.VictoryDance();
						AwayTeamManager.WeScored = true;
					}
					// line the camera up with the ball that caused this whole shindig
					// the ball stays around until the cameara is on it.
					if (b.LastCharacterToHaveBall != null) {
						cameraScript.Target = b.LastCharacterToHaveBall.Transform;
						b.LastCharacterToHaveBall = null;
					}
					b.GoalType = GoalAreaScript.GoalTypes.Undefined;
					commonGamePlayMidGameStats();
				}
			}
			
		}
		// The pause has ended. Normally players return to their start positions; in sudden death
		// the deciding goal forces time up and period end.
		if (scoreTimer < 0) {
			if (!inSuddenDeath) {
				scoreTimer = 0;
				SendPlayersToStartPositions();
			}
			else {
				scoreTimer = 0;
				timeLeft = -1;
				timeUpTickTimer = 0;
				quarterUpTime = 0;
				GameState = GameStates.PreQuarterUp;
			}
			HomeTeamManager.WeScored = false;
			AwayTeamManager.WeScored = false;
			arenaScript.SetFanExcitementLevel(Fans.ExcitementLevels.Calm);
		}
	}

	protected virtual void setPreQuarterUp() {
		GameState = GameStates.PreQuarterUp;
		// Sets timeLeft to 0 so TimeUp reads false and this is not re-entered from Playing.
		timeLeft = 0;
		timeUpTickTimer = 0;
		// check to see if we've hit the end of a game and are in place for one tick of a tie 
		//   breaking overtime period
		if (GameGlobal.ActiveGame.HomeTeamScore == GameGlobal.ActiveGame.AwayTeamScore
		    && GameGlobal.ActiveGame.QuarterNumber >= GameGlobal.ActiveGame.NumberOfHalftimes) {
			// set this to true now and before the RefScript is deactivated so that it animates
			//  as overtime time has passed.
			inOverTime = true;
		}
	}
	
	/// <summary>
	/// A tie logs an error and returns false, so the away side is then treated as the winner.
	/// </summary>
	protected virtual bool homeTeamWinConditionMet () {
		if (GameGlobal.ActiveGame.HomeTeamScore == GameGlobal.ActiveGame.AwayTeamScore) {
			Debug.LogError("scores should not be equal when checking win condition in normal gameplay");
		}
	    return GameGlobal.ActiveGame.HomeTeamScore > GameGlobal.ActiveGame.AwayTeamScore;
	}
	
	#endregion

	//-----------------------------------------------------------------
	#region public functions
	//-----------------------------------------------------------------

	public override List<StreakerFan> ReserveStreakerSlots() {
		List<StreakerFan> list = new List<StreakerFan>();
		List<int> usedSeats = new List<int>();
		int numFails = 0;
		int intendedSeat = -1;
		// Makes one attempt per configured streaker count; a slot that can't be found is skipped,
		// so the list can be shorter.
		for (int i = 0; i < GameGlobal.ActiveGame.RandomEventFrequencies[RandomEvent.Types.Streaker]; i++) {
			intendedSeat = -1;
			numFails = 0;
			while (intendedSeat == -1 || (intendedSeat >= Fans.SeatSkipBegins && intendedSeat <= Fans.SeatSkipEnds)) {
				// make sure it's not a seat directly in the way of the ref or in a seat that we've promised a streaker to already
				intendedSeat = UnityEngine.Random.Range(5, Fans.SeatsPerRow - 5);
				foreach (int usedSeat in usedSeats) {
					if (intendedSeat == usedSeat) {
						intendedSeat = -1;
					}
				}
				// just in case
				numFails++;
				if (numFails > 50) {
					Debug.LogError("couldn't find a seat for the streaker");
					intendedSeat = -1;
					break;
				}
			}
			if (intendedSeat == -1) {
				continue;
			}
			usedSeats.Add(intendedSeat);
			// The fan in row 0 at that seat is removed and a StreakerFan is placed in the same
			// seat.
			arenaScript.DestroyFan(0, intendedSeat);
			GameObject go = new GameObject();
			StreakerFan sf = go.AddComponent<StreakerFan>();
			sf.Init();
			SetGameObjectSeat(go, 0, intendedSeat);
			list.Add(sf);
		}
		return list;
	}

	public override bool AssignBallToPlayer(Ball ball, Player player) {
		// No ball can be handed to a player once the game is over.
		if (GameState == GameStates.GameOver) {
			return false;
		}
		return base.AssignBallToPlayer(ball, player);
	}

	public override void Pause(bool pause, Rewired.Player rewiredPlayer) {
		// Pausing is ignored from period end through game over.
		if (GameState == GameStates.PreQuarterUp || GameState == GameStates.QuarterUp
		   || GameState == GameStates.PreGameOver || GameState == GameStates.GameOver) {
			return;
		}
		base.Pause(pause, rewiredPlayer);
	}

	public void SetPlayersWinLose() {
		// The trophy is parented to the camera 10 units in front of it; its text sprite changes
		// only when the away side wins.
		GameObject o = Object.Instantiate(GameResources.GetMiscPrefab("Trophy"));
		o.transform.localScale = new Vector3(Scale, Scale, Scale);
		o.transform.parent = cameraObject.transform;
		o.transform.localPosition = new Vector3(0, 0, 10.0f);
		
		if (homeTeamWinConditionMet()) {
			endGame(HomeTeamManager, AwayTeamManager);
		}
		else {
			o.transform.Find("Text").GetComponent<SpriteRenderer>().sprite = GameResources.GetSprite("trophy-away");
			endGame(AwayTeamManager, HomeTeamManager);
		}
	}

	#endregion
	
	//-----------------------------------------------------------------
	#region Unity Messages
	//-----------------------------------------------------------------

	void Start () {
		init();
	}
	
	
	void Update () {
		updateScene();
	}
	
	void LateUpdate () {
		
	}
	#endregion
	
	//-----------------------------------------------------------------
	#region Game Stats collecting functions
	//-----------------------------------------------------------------

	public override void initGameStats() {
		gameStats.HumansOnHomeTeam = HomeTeamManager.HumansOnTeam;
		gameStats.HumansOnAwayTeam = AwayTeamManager.HumansOnTeam;
		// Counts as versus-human only when both sides have at least one human.
		gameStats.GameVsHuman = (gameStats.HumansOnHomeTeam > 0 && gameStats.HumansOnAwayTeam > 0);
		gameStats.HumanPlayersInGame = (gameStats.HumansOnHomeTeam + gameStats.HumansOnAwayTeam);
		foreach (Player p in CharacterManager.AllPlayers) {
			gameStats.PlayerTypes.Add(p.Type);
		}
	}
	
	public override void endGameStats() {
		commonGamePlayEndGameStats();
		gameStats.HomeTeamWinner = homeTeamWinConditionMet();
		// A win against the CPU needs a match that started against the CPU and a winning side that
		// includes humans.
		gameStats.WonVsCpu = (gameStats.MatchStartedVsCpu
		                      && ((gameStats.HumansOnHomeTeam > 0 && gameStats.HomeTeamWinner)
		    				      || (gameStats.HumansOnAwayTeam > 0) && !gameStats.HomeTeamWinner));
		gameStats.GameTime = 0;			// 0 for normal length games

		GameGlobal.LogEndGameStats(gameStats);
	}
	#endregion
}
