/*
 * Plays scripted runs through Play.Returning().Run, each given as one semicolon-separated command
 * string, and checks the text log that comes back. Order checks compare IndexOf positions of log
 * lines, so a missing line (index -1) fails any check that needs it later than another. Several
 * tests cut the log at a "text RunScore" line so that the assertions look only at the screen dump
 * printed by a later "show". Scores are read as numbers from those dumps.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Issue 4's jobs, played through the host.</summary>
public class RunTests
{
	/// <summary>
	/// Escaping the part makes it match literally, so characters such as ':' or '(' need no care.
	/// Regex matches do not overlap, so "aa" counts once in "aaa".
	/// </summary>
	static int Count(string text, string part) { return Regex.Matches(text, Regex.Escape(part)).Count; }

	[Fact]
	public void PlayClearsTheMenuShowsScoreZeroAndLoadsPatternBatches()
	{
		string o = Play.Returning().Run("frames 60;touch PlayButton;frames 30;show;frames 150", "--debug");
		// Cutting from the first RunScore line drops the menu dump, so the PlayButton check covers
		// only the screen after the touch.
		string screen = o.Substring(o.IndexOf("text RunScore"));
		Assert.StartsWith("text RunScore: 0", screen);
		Assert.DoesNotContain("button PlayButton", screen);
		Assert.Contains("P - Start Pattern Mode", o);
		// At least two EASY loads within 240 frames of play means a later pattern batch was loaded
		// as well as the first.
		Assert.True(Count(o, "Load Pattern type : EASY") >= 2);
		Assert.Contains("NI_ENMY 0", o);
	}

	[Fact]
	public void TapWithAZombieInRangeStandsOnItThenLandsBackOnTheTrack()
	{
		// The opening zombie placed 10 units ahead is in range a few frames after the start; a hop
		// would be over after 20 frames.
		string o = Play.Returning().Run("frames 60;touch PlayButton;frames 3;tap;frames 22;mark;frames 100", "--debug");
		// "mark" is not a command, so its error line marks the moment 25 frames after the tap. The
		// jump must come before that mark.
		int jump = o.IndexOf("State TO Jump"), mark = o.IndexOf("unknown command: mark");
		Assert.InRange(jump, 0, mark);
		// The return to Run must come after the mark, so the player was still up after the 20
		// frames a plain hop would take.
		Assert.True(o.IndexOf("State TO Run", jump) > mark);
	}

	[Fact]
	public void LavaCountsDownThenARunningPlayerExplodesAndTheRunEnds()
	{
		string o = Play.Returning().Run("frames 60;touch PlayButton;frames 210;show;frames 30;show;frames 30;show;frames 400;show", "--debug");
		int three = o.IndexOf("text LavaCounter: 3"), two = o.IndexOf("text LavaCounter: 2"), one = o.IndexOf("text LavaCounter: 1");
		// Because three must be at least 0 and each later count further on, all three counters
		// must appear, in descending order.
		Assert.True(three >= 0 && three < two && two < one);
		Assert.True(o.IndexOf("State TO Jump") < 0 && o.IndexOf("Requesting STATE: EXPLOSION") > one);
		Assert.True(o.IndexOf("Requesting STATE: DEAD") < o.IndexOf("text Title: game over"));
		Assert.Contains("text Score: 0", o);
	}

	[Fact]
	public void InvincibilitySurvivesLavaAndScoresThenOffAgainTheRunEndsWithThatScore()
	{
		string o = Play.Returning().Run("frames 60;touch PlayButton;frames 30;key I;frames 1500;show;key I;frames 700;show");
		// The highest RunScore shown is taken as the run's score. It is compared with the
		// game-over texts.
		int score = Regex.Matches(o, @"text RunScore: (\d+)").Cast<Match>().Select(m => int.Parse(m.Groups[1].Value)).Max();
		Assert.True(score >= 3, "score " + score);
		// The trailing "\n" pins the whole number, so a score of 3 does not pass on a line such as
		// "Score: 30".
		Assert.Contains("text Score: " + score + "\n", o);
		Assert.Contains("text Best: " + score + "\n", o);
		Assert.Contains("text Stars: " + score + "\n", o);
	}

	[Fact]
	public void TapsOnZombiesSurviveLavaAndScore()
	{
		// 120 repeats give 1200 frames with a tap every 10 frames.
		string taps = string.Concat(Enumerable.Repeat("frames 10;tap;", 120));
		string o = Play.Returning().Run("frames 60;touch PlayButton;" + taps + "show");
		// Either the live or the final score passes, but its first digit must be 1 to 9, so it is
		// not zero.
		Assert.Matches(@"text (RunScore|Score): [1-9]", o);
	}

	[Fact]
	public void TryAgainStartsANewRunFromScoreZero()
	{
		string o = Play.Returning().Run("frames 60;touch PlayButton;frames 700;touch TryAgainButton;frames 30;show");
		// LastIndexOf picks the dump after Try Again, not one from the earlier run.
		string screen = o.Substring(o.LastIndexOf("text RunScore"));
		Assert.StartsWith("text RunScore: 0", screen);
		Assert.DoesNotContain("game over", screen);
	}
}
