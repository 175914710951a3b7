/*
 * Starts runs in this process and drives the run's parts directly. StartRun loads a profile,
 * touches Play and returns the engine. FreePool kills every enemy in use so the factory's pool has
 * room. Tests call the dispenser, the maestro and the jumper, step frames with Engine.RunFrame or
 * Game.Until, and read their public state. Several tests pause the game or make the jumper
 * invincible so that only the part under test changes. The scroll factor, the tutorial flag and
 * the road indices are statics shared across the run.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The rules a run rests on: the dispenser, the maestro's batches and lava, the jumper, coins and the pool.</summary>
public class RunRuleTests
{
	static clEngine StartRun(bool tutorial = false)
	{
		// The tutorial flag goes into the written profile, so passing true starts a tutorial run.
		Game.Start(Profile.Write(Profile.NewFolder(), 0, tutorial));
		Game.Do("frames 60;touch PlayButton;frames 2");
		return clGameRefs.pEngine.pScript;
	}

	static void FreePool(clEngine e)
	{
		// Enemies that are not available are in use; killing them returns them to the pool before
		// the next pattern is parsed.
		foreach (clEnemyBase enemy in e.enemyFactory.enemyArray)
			if (!enemy.isAvailable) enemy.Kill();
	}

	[Fact]
	public void DispenserFollowsTheShuffleLoadsCoinsEveryFourthPatternAndRaisesDifficulty()
	{
		clEngine e = StartRun();
		clEnemyDispenser d = e.enemyDispenser;
		// The medium shuffle is a permutation of the indices 0 to 3.
		Assert.Equal(new[] { 0, 1, 2, 3 }, clPatternDefs.lstMediumIndexShuffle.OrderBy(i => i));
		float start = clEngine.scrollFactor;
		List<clPatternDefs.ePatternType> types = new List<clPatternDefs.ePatternType>();
		List<int> medium = new List<int>();
		// Fourteen patterns leave eleven once the coin patterns are removed, which reaches past
		// the first hard pattern.
		for (int i = 0; i < 14; i++)
		{
			FreePool(e);
			d.ParseFullPattern();
			types.Add(d.patternType);
			if (d.patternType == clPatternDefs.ePatternType.MEDIUM) medium.Add(d.patternIndex);
			// The first medium pattern raises the scroll factor by 0.1.
			if (d.patternType == clPatternDefs.ePatternType.MEDIUM && medium.Count == 1) Assert.Equal(start + 0.1f, clEngine.scrollFactor, 3);
		}
		for (int i = 0; i < types.Count; i++)
			Assert.Equal((i + 1) % 4 == 0, types[i] == clPatternDefs.ePatternType.COINS);
		List<clPatternDefs.ePatternType> plain = types.Where(t => t != clPatternDefs.ePatternType.COINS).ToList();
		// Without the coin patterns, the order is three easy patterns, the four mediums in shuffle
		// order, and then hard.
		Assert.Equal(new[] { "EASY", "EASY", "EASY", "MEDIUM", "MEDIUM", "MEDIUM", "MEDIUM", "HARD" }, plain.Take(8).Select(t => t.ToString()));
		Assert.Equal(clPatternDefs.lstMediumIndexShuffle, medium);
		// By the end, the scroll factor has risen by 0.2 in all.
		Assert.Equal(start + 0.2f, clEngine.scrollFactor, 3);
	}

	[Fact]
	public void CoinPatternPlacesCoinsAtTheDispensers()
	{
		clEngine e = StartRun();
		FreePool(e);
		e.enemyDispenser.LoadPattern(clPatternDefs.ePatternType.COINS, 0);
		e.enemyDispenser.ParseFullPattern();
		clEnemyBase[] coins = e.enemyFactory.enemyArray.Where(c => c.factoryType == clEnemyFactory.cCOIN && !c.isAvailable).ToArray();
		Assert.Equal(2, coins.Length);
		// Coin pattern 0 places two coins, at x 3.5 and 6.5.
		Assert.Equal(new[] { 3.5f, 6.5f }, coins.Select(c => c.transform.position.x).OrderBy(x => x));
	}

	[Fact]
	public void TutorialPatternsRunOutAndTheDispenserHalts()
	{
		clEngine e = StartRun(true);
		Assert.Equal(clEnemyDispenser.MODE_TUTORIAL, e.enemyDispenser.mode);
		// Three parses use up the tutorial patterns. The dispenser then halts and reports that no
		// next pattern is ready.
		for (int i = 0; i < 3; i++) { FreePool(e); e.enemyDispenser.ParseFullPattern(); }
		Assert.Equal(clEnemyDispenser.STATE_WAVE_HALT, e.enemyDispenser.currentState);
		Assert.False(e.enemyDispenser.EvaluateNextPatternReadyToLoad());
	}

	[Fact]
	public void MaestroLoadsABatchOnEveryOtherRoadBlockAndNoneInTheTutorial()
	{
		clEngine e = StartRun();
		// Pausing stops frame updates from driving the maestro, so only the explicit Process calls
		// count.
		clGameData.pPaused = true;
		e.enemyDispenser.dumpPatternDebugData = true;
		string o = Output.Of(() =>
		{
			// Six requests, each followed by Process, load three patterns, one for every two
			// requests. The extra Process without a request loads none.
			for (int i = 0; i < 6; i++) { clMaestro.RequestLoadNextEnemyBatch(); e.maestro.Process(); }
			e.maestro.Process();
		});
		Assert.Equal(3, Regex.Matches(o, "End of Pattern").Count);
		// In tutorial mode, the same requests load nothing.
		clEngine.tutorialModeActive = true;
		o = Output.Of(() => { for (int i = 0; i < 4; i++) { clMaestro.RequestLoadNextEnemyBatch(); e.maestro.Process(); } });
		Assert.DoesNotContain("End of Pattern", o);
	}

	[Fact]
	public void LavaGoesHiddenFadeInActiveFadeOutAndASurvivorScores()
	{
		clEngine e = StartRun();
		// Invincibility lets the player survive the lava, so the whole cycle and the score can be
		// observed.
		e.jumper.isInvincible = true;
		List<int> states = new List<int> { e.maestro.lavaState };
		int activeFrames = 0;
		Game.Until(() =>
		{
			// Only changes are recorded, so five entries make up the full cycle back to state 0.
			if (e.maestro.lavaState != states.Last()) states.Add(e.maestro.lavaState);
			if (e.maestro.lavaState == clMaestro.cLAVA_STATE_ACTIVE) activeFrames++;
			return states.Count == 5;
		});
		Assert.Equal(new[] { 0, 1, 3, 2, 0 }, states);
		// The lava stays active for about 20 frames.
		Assert.InRange(activeFrames, 19, 22);
		// Surviving one lava cycle scores one point, which the HUD also shows.
		Assert.Equal(1, clGameData.pProperties.pScore);
		Assert.Equal("1", Game.Find<clHUD>().txtScore.text);
	}

	[Fact]
	public void RunningOnLavaExplodesAndTheMaestroEndsTheRunTwoSecondsLater()
	{
		clEngine e = StartRun();
		Game.Until(() => e.maestro.lavaState == clMaestro.cLAVA_STATE_ACTIVE);
		// One frame on active lava blows the player up, and the maestro starts waiting for the
		// player to be gone.
		Engine.RunFrame();
		Assert.Equal(clJumper.ePlayerState.EXPLOSION, e.jumper.currentState);
		Assert.Equal(clMaestro.STATE_WAIT_PLAYER_GONE, e.maestro.currentState);
		// After 115 frames the player is still not dead; within 20 more, the game-over screen
		// appears and the jumper is dead.
		for (int i = 0; i < 115; i++) Engine.RunFrame();
		Assert.NotEqual(clJumper.ePlayerState.DEAD, e.jumper.currentState);
		Game.Until(() => Game.Find<clSubGameOver>() != null, 20);
		Assert.Equal(clJumper.ePlayerState.DEAD, e.jumper.currentState);
	}

	[Fact]
	public void HopWithoutATargetLandsOnTheTrack()
	{
		clEngine e = StartRun();
		FreePool(e);
		// With the pool empty there is no zombie to aim at, so the jump reports -1 as its target.
		Assert.True(e.jumper.Jump());
		Assert.Equal(-1, e.jumper.jumpTargetEnemy);
		for (int i = 0; i < 10; i++) Engine.RunFrame();
		// The hop rises above 0.5 within 10 frames, then lands at y 0 and is back in the run state
		// within 15 frames.
		Assert.True(e.jumper.thePlayer.transform.position.y > 0.5f);
		Game.Until(() => e.jumper.currentState == clJumper.ePlayerState.RUN, 15);
		Assert.Equal(0f, e.jumper.thePlayer.transform.position.y);
	}

	[Fact]
	public void PlayerOnAZombieWaitsOutTheLavaThenJumpsBackAndTheTutorialEnds()
	{
		clEngine e = StartRun(true);
		Assert.True(e.jumper.tutorialPivot.gameObject.activeSelf);
		// The lava is faded in with the tutorial flag off, and the flag is restored once the fade
		// has passed 0.45.
		clEngine.tutorialModeActive = false;
		e.maestro.FadeInLava();
		Game.Until(() => e.maestro.colorCycleInterpolationValue > 0.45f, 200);
		clEngine.tutorialModeActive = true;
		FreePool(e);
		// A zombie is spawned for the jump, and the jump picks it as its target.
		int id = e.enemyDispenser.SpawnEnemy(clEnemyFactory.cENEMY_I);
		e.enemyFactory.enemyArray[id].StartEnemy(0, -55);
		e.jumper.Jump();
		Assert.Equal(id, e.jumper.jumpTargetEnemy);
		// Stage 1 is reached when the jump ends on the zombie; one frame later, the tutorial flag
		// has been cleared.
		Game.Until(() => e.jumper.jumpStage == 1, 30);
		Engine.RunFrame();
		Assert.False(clEngine.tutorialModeActive);
		clEnemyBase zombie = e.enemyFactory.enemyArray[id];
		// The player stands on the zombie's selected jump pivot.
		Assert.True(Vector3.Distance(zombie.jumpPivots[zombie.selectedObjectID].position, e.jumper.thePlayer.transform.position) < 0.1f);
		Game.Until(() => e.maestro.lavaState == clMaestro.cLAVA_STATE_ACTIVE, 200);
		Engine.RunFrame();
		// While the lava is active, the player stays on the zombie at stage 1 and is not marked to
		// die.
		Assert.Equal(1, e.jumper.jumpStage);
		Assert.False(e.jumper.willDie);
		Game.Until(() => e.jumper.currentState == clJumper.ePlayerState.RUN, 200);
		Assert.NotEqual(clMaestro.cLAVA_STATE_ACTIVE, e.maestro.lavaState);
		// Once the lava has left its active state, the player jumps back and lands at the track
		// middle.
		Assert.Equal(new Vector3(clJumper.cTRACK_MIDDLE_POS_X, 0, 0), e.jumper.thePlayer.transform.position);
	}

	[Fact]
	public void TripSidestepsFromTheTrackMiddleAndComesBackToIt()
	{
		clEngine e = StartRun();
		FreePool(e);
		e.jumper.isInvincible = true;
		// A static collision half a unit to the side and one unit ahead makes the jumper trip.
		e.jumper.NotifyStaticCollision(e.jumper.thePlayer.transform.position + new Vector3(0.5f, 0, 1));
		Engine.RunFrame();
		// One frame later, the jumper's own transform has moved to between 4.5 and 5 in x.
		Assert.InRange(e.jumper.transform.position.x, 4.5f, 5f);
		Game.Until(() => !e.jumper.isTripping, 120);
		// When the tripping ends, the player model is back at the track middle.
		Assert.Equal(clJumper.cTRACK_MIDDLE_POS_X, e.jumper.thePlayer.transform.position.x, 3);
	}

	[Fact]
	public void ABlockEnteringTheWindowAheadMakesThePreviousOneTheCurrentRoad()
	{
		StartRun().jumper.isInvincible = true;
		int ahead = clRoadManager.roadIndexAheadOfPlayer;
		// Waits for a new road block to enter the window ahead.
		Game.Until(() => clRoadManager.roadIndexAheadOfPlayer != ahead, 200);
		for (int i = 0; i < 10; i++) Engine.RunFrame();
		// Ten frames later, the block that was ahead is the current road, and a different block is
		// ahead.
		Assert.Equal(ahead, clRoadManager.currentRoad);
		Assert.NotEqual(ahead, clRoadManager.roadIndexAheadOfPlayer);
	}

	[Fact]
	public void ACoinIsTakenOnlyByAPlayerJumpingAtAZombie()
	{
		clEngine e = StartRun();
		// The game is paused so the coin stays where it is put.
		clGameData.pPaused = true;
		FreePool(e);
		clEnemyBase coin = e.enemyFactory.enemyArray[e.enemyDispenser.SpawnEnemy(clEnemyFactory.cCOIN)];
		coin.StartEnemy(0, 0);
		coin.transform.position = e.jumper.thePlayer.transform.position;
		// A coin touching a running player is not taken.
		Engine.RunFrame();
		Assert.False(coin.isAvailable);
		// The coin is moved away for one frame, so the next overlap counts as a new contact.
		coin.transform.position += new Vector3(0, 0, 30);
		Engine.RunFrame();
		// Setting a jump aimed at zombie 0 makes the next overlap take the coin, which returns it
		// to the pool.
		e.jumper.jumpTargetEnemy = 0;
		coin.transform.position = e.jumper.thePlayer.transform.position;
		Engine.RunFrame();
		Assert.True(coin.isAvailable);
	}

	[Fact]
	public void LongRunRecyclesPassedEnemiesAndReachesHard()
	{
		clEngine e = StartRun();
		e.jumper.isInvincible = true;
		// 4000 frames with an invincible player must never use up the enemy pool.
		string o = Output.Of(() => { for (int i = 0; i < 4000; i++) Engine.RunFrame(); });
		Assert.DoesNotContain("Out of enemy cache", o);
		// If the last pattern was a coin pattern, the one before it is checked instead.
		Assert.Equal(clPatternDefs.ePatternType.HARD, e.enemyDispenser.patternType == clPatternDefs.ePatternType.COINS ? e.enemyDispenser.previousPatternType : e.enemyDispenser.patternType);
		Assert.True(clEngine.scrollFactor > 1.7f);
		// Every enemy still in use is at z -10 or beyond, so the passed ones have been recycled.
		Assert.All(e.enemyFactory.enemyArray, enemy => Assert.True(enemy.isAvailable || enemy.transform.position.z >= -10));
	}

	[Fact]
	public void SecondRunStartsFromAFreshScene()
	{
		StartRun();
		// The first run ends by itself on the game-over screen.
		Game.Until(() => Game.Find<clSubGameOver>() != null);
		Game.Do("frames 60;touch TryAgainButton;frames 2");
		// After try again, the scene holds one set of steps and 20 enemies, with nothing left over
		// from the first run.
		Assert.Equal(clMaestro.STEPS_COUNT, Object.FindObjectsOfType<clStep>().Length);
		Assert.Equal(20, Object.FindObjectsOfType<clEnemyBase>().Length);
		Assert.Equal(0, clGameData.pProperties.pScore);
		Assert.Equal(clMaestro.STATE_IDLE, clGameRefs.pEngine.pScript.maestro.currentState);
		// Four enemies of the new run are already in use after two frames.
		Assert.Equal(4, Object.FindObjectsOfType<clEnemyBase>().Count(enemy => !enemy.isAvailable));
	}
}
