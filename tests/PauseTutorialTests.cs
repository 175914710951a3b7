/*
 * Runs the host through pausing and the tutorial, and reads its dumps and, with --debug, its state
 * and pattern log lines. The order of events is checked by comparing where marker strings first or
 * last occur. Taps is forty taps ten frames apart, which the tutorial runs use to play through.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Issue 7's jobs, played through the host.</summary>
public class PauseTutorialTests
{
	static readonly string Taps = string.Concat(Enumerable.Repeat("frames 10;tap;", 40));

	[Fact]
	public void PauseFreezesTheRunAndContinueRetryAndMenuLeaveIt()
	{
		Play play = Play.Returning();
		string o = play.Run("frames 60;touch PlayButton;frames 60;touch PauseButton;frames 60;show;frames 900;show;touch ContinueButton;frames 30;show;frames 600;show");
		// Takes the output from the first pause dump onward. The first RunScore after it belongs
		// to that dump's screen, which must not list the pause button.
		string paused = o.Substring(o.IndexOf("text Title: paused"));
		Assert.DoesNotContain("button PauseButton", paused.Substring(0, paused.IndexOf("text RunScore")));
		// Searching for the paused title from index 5 skips the one at the start and finds the
		// dump taken 900 frames later. No game over appears before its continue button, so the
		// pause held the run.
		Assert.DoesNotContain("game over", paused.Substring(0, paused.IndexOf("button ContinueButton", paused.IndexOf("text Title: paused", 5))));
		// After continuing, the 600 unpaused frames end the run.
		Assert.Contains("text Title: game over", o);

		o = play.Run("frames 60;touch PlayButton;frames 60;touch PauseButton;frames 60;touch RetryButton;frames 30;show;touch PauseButton;frames 60;touch MenuButton;frames 60;show");
		// Retry shows a fresh run at score 0 with its pause button.
		Assert.Contains("text RunScore: 0\nbutton PauseButton", o);
		Assert.Contains("button PlayButton", o);
	}

	[Fact]
	public void NewProfilePlaysTheTutorialWithTheHintAndNoLavaUntilTheFirstLanding()
	{
		string o = new Play().Run("frames 60;touch PlayButton;frames 60;show;frames 400;show", "--debug");
		// In the debug output, the tutorial pattern loads first, then its enemy, and then the
		// player starts running.
		Assert.True(o.IndexOf("Load Pattern type : TUTORIAL  Index 0") < o.IndexOf("NI_ENMY") && o.IndexOf("NI_ENMY") < o.IndexOf("State TO Run"));
		// Both dumps from the first 460 frames show the hint, and without a jump no lava and no
		// explosion occur.
		Assert.Equal(2, Regex.Matches(o, "text HintText: tap to jump").Count);
		Assert.DoesNotContain("LavaCounter", o);
		Assert.DoesNotContain("EXPLOSION", o);

		o = new Play().Run("frames 60;touch PlayButton;" + Taps.Replace("tap;", "tap;show;") + "frames 600", "--debug");
		// The last dump that shows the hint comes after the first jump and before lava is first
		// shown.
		Assert.InRange(o.LastIndexOf("text HintText"), o.IndexOf("State TO Jump"), o.IndexOf("text LavaCounter"));
		Assert.Contains("Requesting STATE: EXPLOSION", o);
	}

	[Fact]
	public void TutorialButtonOnAPlayedProfileStartsATutorialRun()
	{
		Play play = Play.Returning();
		string o = play.Run("frames 60;touch TutorialButton;frames 60;show", "--debug");
		Assert.Contains("Load Pattern type : TUTORIAL", o);
		Assert.Contains("text HintText: tap to jump", o);
	}

	[Fact]
	public void TutorialRunEndsOnTheTutorialScreenWhoseGoStartsOneNormalRun()
	{
		Play play = new Play();
		string o = play.Run("frames 60;touch PlayButton;" + Taps + "frames 600;show;touch GoButton;touch GoButton;frames 30;show", "--debug");
		// The tutorial run ends on the tutorial screen rather than game over, and the saved
		// tutorial flag is cleared.
		Assert.Contains("text Title: tutorial\nbutton GoButton", o);
		Assert.DoesNotContain("text Title: game over", o);
		Assert.False(BitReader.Tutorial(play.Data));
		// Touching Go twice still starts only one pattern-mode run.
		Assert.Single(Regex.Matches(o, "P - Start Pattern Mode"));
		Assert.Contains("text RunScore: 0", o.Substring(o.IndexOf("GoButton")));
	}
}
