using System.IO;
using Xunit;

public class StartTests
{
	[Fact]
	public void NewUserSeesTheMainMenuButtons()
	{
		Play play = new Play();
		string screen = play.Run("frames 60;show");
		foreach (string button in new[] { "PlayButton", "TutorialButton", "ShopButton", "LikeButton", "RateButton", "LeaderboardButton", "SoundButton" })
			Assert.Contains("button " + button + "\n", screen);
		Assert.True(File.Exists(Path.Combine(play.Data, "profiles.dat")));
	}
}
