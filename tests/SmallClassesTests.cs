/*
 * Checks three small pieces on their own: a frame-driven clock's tick count and its reset to a new
 * period, the point a pass must aim at to meet a moving target, and how a saved unlock reaches the
 * colour sets at boot.
 */
using UnityEngine;
using Xunit;

// The small classes' rules that jobs rest on
public class SmallClassesTests
{
	[Fact]
	public void ClockTicksOncePerPeriodOfFramesAndResetsToANewPeriod()
	{
		Clock clock = new Clock();
		for (int i = 0; i < 390; i++) clock.Update(Time.deltaTime);
		Assert.Equal(6, clock.Ticks);	// 6.5 s on a 1 s clock: ControllerUiScript's menuTimeout.Ticks > 5 has run out
		// 390 frames are 6.5 s, so each frame is 1/60 s; the 30 frames after the reset are then
		// 0.5 s, which passes a 0.4 s period once.
		clock.Reset(0.4f);
		Assert.Equal(0, clock.Ticks);
		for (int i = 0; i < 30; i++) clock.Update(Time.deltaTime);
		Assert.Equal(1, clock.Ticks);
	}

	[Fact]
	public void InterceptMeetsAReachableTargetAndIsNullForOneThatRunsAway()
	{
		// Target at x 3 moving 4 per s along z, pass speed 5: 9 + 16t² = 25t² gives t = 1, so they
		// meet at (3, 0, 4).
		TargetPrediction.Coord c = TargetPrediction.Intercept(Vector3.zero, new Vector3(3, 0, 0), new Vector3(0, 0, 4), 5);
		Assert.NotNull(c);
		float t = new Vector2(c.x, c.z).magnitude / 5;	// the pass's flight time = the target's time to get there
		Assert.Equal(3, c.x, 3);
		Assert.Equal(4 * t, c.z, 3);
		// A target at x 3 running straight off along x at 2, and then at 1, is never faster-closed
		// by a pass of speed 1, so neither has a meeting point.
		Assert.Null(TargetPrediction.Intercept(Vector3.zero, new Vector3(3, 0, 0), new Vector3(2, 0, 0), 1));
		Assert.Null(TargetPrediction.Intercept(Vector3.zero, new Vector3(3, 0, 0), new Vector3(1, 0, 0), 1));
	}

	[Fact]
	public void SavedUnlockMakesItsColourSetsAvailableAtBoot()
	{
		Game.Start();
		// The unlock is saved between a fresh start and one that keeps the prefs, so only the
		// second boot can read it.
		PlayerPrefs.SetInt("Unlock - Color2", 1);
		Game.Start(0, freshPrefs: false);
		Assert.True(Game.RunUntil(() => Engine.LoadedScene == 1));
		TeamManager.ColorSetGroup cowHats = TeamManager.ColorSets[GameResources.LanguageKeys.ColorSet_AlamoCowHats];
		TeamManager.ColorSetGroup glittercorns = TeamManager.ColorSets[GameResources.LanguageKeys.ColorSet_HellportGlittercorns];
		Assert.Contains(cowHats.Home, TeamManager.PrimarySets);
		Assert.Contains(cowHats.Away, TeamManager.SecondarySets);
		// The single unlock opens the cow hats' sets and leaves the glittercorns out.
		Assert.DoesNotContain(glittercorns.Home, TeamManager.UnlockedSets);
	}
}
