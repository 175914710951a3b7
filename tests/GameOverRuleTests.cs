/*
 * Drives the game-over screen inside this process. Open starts a saved profile, sets the score and
 * the remembered star count, switches the menu to the game-over index and returns the screen one
 * frame later. Each test then changes the static gift fields or steps frames, and reads the
 * screen's texts and pivots. The gift fields are static and outlive a scene, and Game.Start resets
 * them, so any setup has to run after it.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The game-over screen's rules: gift turns and timer, count-up steps, and the one extra it offers.</summary>
public class GameOverRuleTests
{
	static clSubGameOver Open(int stars, int score = 0, int oldStars = 0, System.Action setup = null)
	{
		Game.Start(Profile.Write(Profile.NewFolder(), stars));
		Engine.RunFrame();
		// Runs after Game.Start, which sets freeGiftOnFirstGameOverState back to -1 and clears the
		// gift-time flag, so a setup placed earlier would be wiped out.
		if (setup != null) setup();
		clGameRefs.pProfileManager.mSetScore(score);
		clSubGameOver.oldStarCount = oldStars;
		clGameRefs.pMenuManager.pScript.RequestMenuIndex((int)clMenuManager.MenuIndexes.MI_GAME_OVER);
		// The menu switch takes effect on a frame, so the screen can only be found after this one.
		Engine.RunFrame();
		return Game.Find<clSubGameOver>();
	}

	/// <summary>
	/// Makes a gift claimable at the given turn: it marks the first-run gift time as already set,
	/// and puts nextGiftTime one second in the past.
	/// </summary>
	static void GiftDue(int turn)
	{
		clSubGameOver.hasInitializedGiftTimeInFirstRun = true;
		clSubGameOver.currentFreeGiftTurn = turn;
		clSubGameOver.nextGiftTime = Time.time - 1;
	}

	[Fact]
	public void GiftsPayTheirTurnAndSetTheNextTime()
	{
		// State 0 marks the first game over's gift as pending. Claiming it pays 100 tokens, sets
		// the turn to 0 and puts the next gift 300 seconds ahead.
		clSubGameOver g = Open(0, setup: () => clSubGameOver.freeGiftOnFirstGameOverState = 0);
		g.NTF_GIFT_BTN();
		Assert.Equal(100, clGameRefs.pProfileManager.mGetShopTokens());
		Assert.Equal(0, clSubGameOver.currentFreeGiftTurn);
		Assert.Equal(Time.time + 300, clSubGameOver.nextGiftTime, 2);

		// The payout and the delay expected for each claim, starting from turn 0. The sixth delay
		// of 300 and the seventh payout of 25 show the sequence starting over.
		int[] paid = { 25, 20, 5, 5, 5, 5, 25 };
		int[] next = { 600, 1200, 1800, 1800, 1800, 300, 600 };
		GiftDue(0);
		for (int i = 0; i < paid.Length; i++)
		{
			int before = clGameRefs.pProfileManager.mGetShopTokens();
			// Makes every claim due, whatever delay the previous claim set.
			clSubGameOver.nextGiftTime = Time.time - 1;
			g.NTF_GIFT_BTN();
			Assert.Equal(paid[i], clGameRefs.pProfileManager.mGetShopTokens() - before);
			Assert.Equal(Time.time + next[i], clSubGameOver.nextGiftTime, 2);
		}
	}

	[Fact]
	public void ScoreCountsUpInFifthsAndTheBestFromThePreviousBest()
	{
		clSubGameOver g = Open(10, 12, 7);
		List<string> score = new List<string>(), best = new List<string>(), stars = new List<string>();
		for (int i = 0; i < 120; i++)
		{
			Engine.RunFrame();
			// Each field is recorded only when its text changes, so the lists hold the distinct
			// steps whatever the frame timing.
			if (score.Count == 0 || score[score.Count - 1] != g.pDataValues[0].text) score.Add(g.pDataValues[0].text);
			if (best.Count == 0 || best[best.Count - 1] != g.pDataValues[1].text) best.Add(g.pDataValues[1].text);
			if (stars.Count == 0 || stars[stars.Count - 1] != g.pDataValues[2].text) stars.Add(g.pDataValues[2].text);
		}
		// A score of 12 counts up in steps of 2. The best becomes 12 after mSetScore on a saved
		// best of 0, and counts up the same way. The stars start at the old count of 7 and stop at
		// the profile's 10.
		Assert.Equal(new[] { "0", "2", "4", "6", "8", "10", "12" }, score);
		Assert.Equal(new[] { "0", "2", "4", "6", "8", "10", "12" }, best);
		Assert.Equal(new[] { "7", "9", "10" }, stars);
	}

	[Fact]
	public void OffersUnlockWhenAffordableElseADueGiftElseTheVideo()
	{
		// With 100 stars and no gift pending, only the unlock offer shows.
		clSubGameOver g = Open(100);
		Assert.True(g.pUnlockRandomPivot.activeSelf && !g.pGiftPivot.activeSelf && !g.pFreeCoinsPivot.activeSelf);

		// A pending first gift takes priority over unlocking, even at 100 stars.
		g = Open(100, setup: () => clSubGameOver.freeGiftOnFirstGameOverState = 0);
		Assert.True(!g.pUnlockRandomPivot.activeSelf && g.pGiftPivot.activeSelf);

		g = Open(99, setup: () => GiftDue(2));
		Assert.True(!g.pUnlockRandomPivot.activeSelf && g.pGiftPivot.activeSelf && !g.pFreeCoinsPivot.activeSelf);

		// At gift turn 0 with the gift not due for 100 seconds, and only 99 stars, the video offer
		// is the one left.
		g = Open(99, setup: () => { GiftDue(0); clSubGameOver.nextGiftTime = Time.time + 100; });
		Assert.True(!g.pUnlockRandomPivot.activeSelf && !g.pGiftPivot.activeSelf && g.pFreeCoinsPivot.activeSelf);
	}
}
