using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// What happens in a match, in the match scene (5) of a Quick Match. The arena's floor and goal zones are scene
// content (not written): where a contact would have started something, the test sends the contact's message itself.
public class EventsTests
{
	static GameplaySceneScript scene;

	static GameplaySceneScript match(Player.PlayerTypes humanType = Player.PlayerTypes.Soccerman, RandomEvent.Types? randomEvent = null,
		ArenaScript.FloorTypes floor = ArenaScript.FloorTypes.Turf)
	{
		Game.QuickMatchWithKeyboardPlayer();
		// the options, read by the match scene's start in the next frame
		GameGlobal.ActiveGame.FloorType = floor;
		foreach (RandomEvent.Types t in GameGlobal.ActiveGame.RandomEventFrequencies.Keys.ToList())
		{
			// Only the chosen event gets MAX; every other event gets 0. With randomEvent null, t
			// == null is never true, so all events are off.
			GameGlobal.ActiveGame.RandomEventFrequencies[t] = t == randomEvent ? (int)RandomEvent.FrequencyLevel.MAX : 0;
		}
		GameGlobal.AssignedControllers.Values.First(c => !c.IsAi).PlayerType = humanType;
		// The `is` test passes even for a destroyed scene, so the != null check (the Object
		// operator treats destroyed as null) is needed to skip it.
		Assert.True(Game.RunUntil(() => GameGlobal.SceneScript is GameplaySceneScript && GameGlobal.SceneScript != null && GameGlobal.SceneScript.GameState == SceneScript.GameStates.TipOff
			&& GameGlobal.SceneScript.Balls.Count > 0));
		// Kept in a static so score() can use it. Tests therefore call match() before tipOff() or
		// score().
		return scene = (GameplaySceneScript)GameGlobal.SceneScript;
	}

	static Player human { get { return Game.Human; } }
	static Player enemy { get { return CharacterManager.AllPlayers.First(p => p.IsHomeTeam != human.IsHomeTeam); } }

	static object field(object o, string name)
	{
		// GetField on the runtime type does not return private fields declared in a base class,
		// even with FlattenHierarchy. So only fields of the script's own type, or non-private
		// inherited ones, can be read here.
		return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.FlattenHierarchy).GetValue(o);
	}

	// the physics message a contact sends
	static void send(Component to, string message, object contact)
	{
		// The message method must take exactly the one contact argument passed here.
		to.GetType().GetMethod(message, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(to, new[] { contact });
	}

	static Collision collision(GameObject with)
	{
		Collision c = new Collision();
		typeof(Collision).GetProperty("gameObject").SetValue(c, with);
		return c;
	}

	static void tipOff()
	{
		Game.TipOff(scene, human);
	}

	[Fact]
	public void RefWhistlesAtTheStart()
	{
		Game.QuickMatchWithKeyboardPlayer();
		Assert.True(Game.RunUntil(() => Object.FindObjectsOfType(typeof(RefSpriteScript)).Any(r => ((RefSpriteScript)r).IsWhistling), 60));
	}

	[Fact]
	public void CpuGoesForALooseBallAndTakesIt()
	{
		match();
		tipOff();
		Ball ball = human.LoseBall(Vector3.zero);
		Player cpu = null;
		// The destination and ball are compared on x and z only, so height does not count. For
		// example, a destination (2, 0, 3) and a ball at (2.5, 1, 3) are 0.5 apart and pass.
		Assert.True(Game.RunUntil(() => (cpu = CharacterManager.AllPlayers.FirstOrDefault(p => p.IsAi && p.GetComponent<AiScript>().AiCommand == AiScript.AiCommands.getBall
			&& p.Destination.HasValue && Vector2.Distance(new Vector2(p.Destination.Value.x, p.Destination.Value.z), new Vector2(ball.transform.position.x, ball.transform.position.z)) < 1f)) != null, 300));
		send(cpu.transform.Find("Ball Collider").GetComponent<BallColliderScript>(), "OnTriggerEnter", ball.GetComponent<Collider>());
		Assert.Same(ball, cpu.Ball);
	}

	[Fact]
	public void GoalieTakesABallThatReachesIt()
	{
		match();
		tipOff();
		Ball ball = human.LoseBall(Vector3.zero);
		Goalie goalie = CharacterManager.AllCharacters.OfType<Goalie>().First(g => g.IsHomeTeam != human.IsHomeTeam);
		send(goalie.transform.Find("Ball Collider").GetComponent<BallColliderScript>(), "OnTriggerEnter", ball.GetComponent<Collider>());
		Assert.Same(ball, goalie.Ball);
	}

	[Fact]
	public void HockeyTurboHeadbuttKnocksDownAndStrips()
	{
		match(Player.PlayerTypes.Hockeyman);
		tipOff();
		Player victim = enemy;
		Ball ball = human.LoseBall(Vector3.zero);
		victim.GrabBall(ball);
		Engine.Run(60);
		Game.Press(KeyCode.C, 0);	// turbo
		Assert.True(human.TurboKOing);
		send(human.transform.Find("Extra Collider").GetComponent<KOColliderScript>(), "OnTriggerStay", victim.GetComponent<Collider>());
		Assert.True(victim.Stunned);
		Assert.False(victim.HasBall);
	}

	static void score()
	{
		Ball ball = human.Ball;
		human.LoseBall(Vector3.zero);
		ball.WasScored = true;
		ball.HomeTeamScore = human.IsHomeTeam;
		ball.GoalType = GoalAreaScript.GoalTypes.Net;
		Assert.True(Game.RunUntil(() => scene.GameState == SceneScript.GameStates.Scored, 10));
	}

	[Fact]
	public void ALeadOverFifteenStartsTheWave()
	{
		match();
		tipOff();
		// The human's team leads 12 to 0 before score() adds its Net goal on top.
		if (human.IsHomeTeam) GameGlobal.ActiveGame.HomeTeamScore = 12; else GameGlobal.ActiveGame.AwayTeamScore = 12;
		score();
		Assert.NotEqual(Fans.WaveStates.Off, field(Object.FindObjectsOfType(typeof(ArenaScript)).Single(), "WaveState"));
		Assert.True(((GameStats)field(scene, "gameStats")).DidTheWave);
		Assert.True(Game.RunUntil(() => Object.FindObjectsOfType(typeof(FanScript)).Any(f => (bool)field(f, "isWaving")), 60));
	}

	[Fact]
	public void ThreeGoalsInARowByOnePlayerThrowHats()
	{
		match();
		// the arena's walls stand at its ends on x, as the scene's arena is turned (scene content, not written)
		ArenaScript arena = (ArenaScript)Object.FindObjectsOfType(typeof(ArenaScript)).Single();
		// The walls go at half the floor width on each side. A width of 40 would place them at x =
		// -20 and x = 20.
		float end = arena.Floor3dWidth * 0.5f;
		arena.transform.Find("3D wall-left").position = new Vector3(-end, 0, 0);
		arena.transform.Find("3D wall-right").position = new Vector3(end, 0, 0);
		for (int i = 0; i < 3; i++)
		{
			// Each goal is followed by a new tip-off, which can take many frames to come round.
			Assert.True(Game.RunUntil(() => scene.GameState == SceneScript.GameStates.TipOff && scene.Balls.Count > 0, 1200));
			tipOff();
			score();
		}
		Assert.Equal(1, human.HatTricks);
		Assert.Equal(Fans.ExcitementLevels.Bonkers, Fans.ExcitementLevel);
		// the fans over the scoring half throw their hats there
		Object[] hats = Object.FindObjectsOfType(typeof(HatScript));
		Assert.NotEmpty(hats);
		float side = human.IsHomeTeam ? 1f : -1f;
		// Multiplying by side maps the human's scoring half to positive values. An away player has
		// side -1, so a hat parent at x = -8 gives 8, which lies in [0, end].
		Assert.All(hats, h => Assert.InRange(((HatScript)h).transform.parent.position.x * side, 0f, end));
	}

	[Fact]
	public void DunkInTimeScoresPointsPerDunk()
	{
		match();
		tipOff();
		GameGlobal.ActiveGame.PointsPerDunk = 7;
		// The sign follows the half that team attacks: x = 5 for the home team, -5 for the away
		// team.
		human.transform.position = new Vector3(human.IsHomeTeam ? 5f : -5f, 0f, 0f);	// in the dunk zone of the half it attacks
		scene.SlamDunk(human, human.Ball);
		Assert.Equal(SceneScript.GameStates.Dunking, scene.GameState);
		SlamDunkScript dunk = (SlamDunkScript)Object.FindObjectsOfType(typeof(SlamDunkScript)).Single();
		Transform hoop = dunk.transform.Find("SlamDunkBG/HoopCenter");
		hoop.localPosition = new Vector3(hoop.localPosition.x, 1.5f, 0f);	// the scene's hoop stands above the dunker (scene content)
		// A 0.1 margin on each side keeps the distance inside the button window when the press
		// lands.
		Assert.True(Game.RunUntil(() => dunk.DunkDistance > human.SlamDunkButtonMin + 0.1f && dunk.DunkDistance < human.SlamDunkButtonMax - 0.1f, 300));
		Game.Press(KeyCode.Z, 0);
		// The position is compared to 3 decimal places.
		Assert.Equal(1.5f, dunk.transform.Find("SlamDunkBall").localPosition.y, 3);	// the dunked ball starts at the hoop
		Assert.True(Game.RunUntil(() => scene.GameState == SceneScript.GameStates.Scored, 600));
		Assert.Equal(7, human.IsHomeTeam ? GameGlobal.ActiveGame.HomeTeamScore : GameGlobal.ActiveGame.AwayTeamScore);
	}

	// knocked down a third time, the streaker leaves once it is up again: its sprites go with it, without an error in that frame
	[Fact]
	public void AStreakerKnockedDownThreeTimesLeaves()
	{
		match(Player.PlayerTypes.Soccerman, RandomEvent.Types.Streaker, ArenaScript.FloorTypes.Blacktop);
		tipOff();
		Assert.True(Game.RunUntil(() => Object.FindObjectsOfType(typeof(Streaker)).Length > 0, 60 * 25));
		Streaker streaker = (Streaker)Object.FindObjectsOfType(typeof(Streaker)).First();
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			// All three knockdowns happen in the same frame, before the streaker gets up.
			for (int i = 0; i < 3; i++) streaker.Knockdown(Vector3.forward, true, true);
			// A destroyed streaker compares equal to null through the Object operator, so this
			// waits for it to be removed.
			Assert.True(Game.RunUntil(() => streaker == null, 600));
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.DoesNotContain("error:", log.ToString());
	}

	// each event on its floor, by its frequency option (the others set to never): it comes, and what it sends onto the floor
	// knocks down the player it runs into, or heads for its place
	[Theory]
	[InlineData(RandomEvent.Types.BananaPeel, ArenaScript.FloorTypes.Blacktop, typeof(BananaScript), "OnCollisionEnter")]
	[InlineData(RandomEvent.Types.Hamboney, ArenaScript.FloorTypes.Ice, typeof(HamboniScript), "OnCollisionEnter")]
	[InlineData(RandomEvent.Types.MarchingBand, ArenaScript.FloorTypes.Turf, typeof(NonPlayerKOColliderScript), "OnTriggerStay")]
	[InlineData(RandomEvent.Types.Streaker, ArenaScript.FloorTypes.Blacktop, typeof(Streaker), null)]
	[InlineData(RandomEvent.Types.CheerLead, ArenaScript.FloorTypes.Court, typeof(CheerLead), null)]
	public void RandomEventComesOnItsFloorAndActs(RandomEvent.Types type, ArenaScript.FloorTypes floor, Type actor, string contact)
	{
		match(Player.PlayerTypes.Soccerman, type, floor);
		tipOff();
		// There are up to 60 * 25 frames for the event to appear.
		Assert.True(Game.RunUntil(() => Object.FindObjectsOfType(actor).Length > 0, 60 * 25));
		Component it = (Component)Object.FindObjectsOfType(actor).First();
		if (contact == null)
		{
			Assert.True(Game.RunUntil(() => ((Character)it).Destination.HasValue, 240));
			return;
		}
		// the band knocks down colliders tagged by the player prefab (not written) or by code (NPCs): the ref
		Character victim = contact == "OnTriggerStay" ? CharacterManager.AllCharacters.OfType<Ref>().Single() : (Character)enemy;
		send(it, contact, contact == "OnTriggerStay" ? (object)victim.transform.Find("Player Collider").GetComponent<Collider>() : collision(victim.gameObject));
		// The knockdown has to show within 2 frames.
		Assert.True(Game.RunUntil(() => victim.Stunned, 2));
	}
}
