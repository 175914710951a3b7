/*
 * Starts from a fresh Play and checks the main menu buttons, the saved profile file and how bad
 * commands are reported. The second test calls Run twice on one Play and expects the second run to
 * see a change made in the first.
 */
using System.IO;
using Xunit;

public class StartTests
{
	[Fact]
	public void NewUserSeesTheMainMenuButtons()
	{
		Play play = new Play();
		string screen = play.Run("frames 60;show;frames 600");
		foreach (string button in new[] { "PlayButton", "TutorialButton", "ShopButton", "LikeButton", "RateButton", "LeaderboardButton", "SoundButton" })
			Assert.Contains("button " + button + "\n", screen);
		Assert.True(File.Exists(Path.Combine(play.Data, "profiles.dat")));
	}

	[Fact]
	public void SecondStartLoadsTheSavedProfile()
	{
		Play play = new Play();
		play.Run("frames 60;touch LikeButton");
		// The second Run must load the profile the first one saved, so the character one block
		// along shows a ShareButton.
		string shop = play.Run("frames 60;touch ShopButton;frames 90;drag -200;frames 60;show");
		Assert.Contains("button ShareButton", shop);
	}

	[Fact]
	public void UnknownCommandsAndMissingButtonsAreReportedAndTheProgramGoesOn()
	{
		string o = new Play().Run("jump;touch Nothing;frames 60;show");
		// Both error lines must appear in order, and the later "show" must still list the menu.
		Assert.Contains("unknown command: jump\nnothing named Nothing on screen\n", o);
		Assert.Contains("button PlayButton", o);
	}
}
