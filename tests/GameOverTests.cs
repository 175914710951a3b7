/*
 * Plays whole game-over flows by running the host on a saved profile with a command script. Each
 * test checks the host's printed screen dumps, button lists and log lines, then reads the saved
 * profile bytes. Die waits for the menu, starts a run and gives it 700 frames with no input, so
 * the run ends on the game-over screen. Each test appends its own touches to that script.
 */
using System.IO;
using System.Linq;
using Xunit;

/// <summary>Issue 5's jobs, played through the host.</summary>
public class GameOverTests
{
	const string Die = "frames 60;touch PlayButton;frames 700;";

	/// <summary>
	/// Cuts the output from the last occurrence of the marker, so the checks apply to the latest
	/// screen dump. A missing marker makes LastIndexOf return -1, and Substring then throws.
	/// </summary>
	static string Last(string o, string from) { return o.Substring(o.LastIndexOf(from)); }

	[Fact]
	public void FieldsCountUpAndButtonsTakeInputOnceIdle()
	{
		// Dumping every 5 frames, 100 times over, catches the fields at many points of their
		// count-up.
		string watch = string.Concat(Enumerable.Repeat("frames 5;show;", 100));
		string o = Play.Returning(40, best: 2).Run("frames 60;touch PlayButton;frames 30;key I;frames 1500;key I;" + watch);
		System.Func<string, bool, int> field = (name, last) =>
		{
			// Each match is one dumped value of the named field. last picks the final dump;
			// otherwise the first dump is used.
			var all = System.Text.RegularExpressions.Regex.Matches(o, "text " + name + @": (\d+)\n");
			return int.Parse(all[last ? all.Count - 1 : 0].Groups[1].Value);
		};
		int score = field("Score", true);
		Assert.True(score > 0);
		// In the first dumps, the score starts from 0, the best from the saved best of 2 and the
		// stars from the saved 40.
		Assert.Equal(new[] { 0, 2, 40 }, new[] { field("Score", false), field("Best", false), field("Stars", false) });
		// In the final dumps, the run's score has become the best and has been added to the 40
		// stars.
		Assert.Equal(new[] { score, 40 + score }, new[] { field("Best", true), field("Stars", true) });
		// The try-again button is first listed only after the first dump that shows the score at
		// 0.
		Assert.True(o.IndexOf("button TryAgainButton") > o.IndexOf("text Score: 0\n"));
	}

	[Fact]
	public void TryAgainMenuAndShopButtons()
	{
		// Try again starts a new run at score 0. The menu button brings back the main menu's play
		// button, and the shop button opens the shop screen.
		string o = Play.Returning(0).Run(Die + "touch TryAgainButton;frames 30;show;frames 700;touch MenuButton;frames 60;show;touch PlayButton;frames 700;touch ShopButton;frames 90;show");
		Assert.Contains("text RunScore: 0", o);
		Assert.Contains("button PlayButton", o);
		Assert.Contains("text Title: shop", o);
	}

	[Fact]
	public void FirstGameOverOffersTheGiftOfAHundredStars()
	{
		Play play = new Play();
		// A fresh profile starts in the tutorial, so 40 taps carry the player through it before
		// the Go button starts a normal run.
		string taps = string.Concat(Enumerable.Repeat("frames 10;tap;", 40));
		string o = play.Run("frames 60;touch PlayButton;" + taps + "frames 600;touch GoButton;frames 700;touch GiftButton;frames 30;show;touch ButtonA;frames 30;show");
		// The checks start from the congratulations caption, so the amount found belongs to that
		// popup.
		string popup = o.Substring(o.IndexOf("text Caption: Congratulations!"));
		Assert.Contains("text Amount: 100", popup);
		// After the popup is closed, the latest game-over dump offers unlocking, because the stars
		// are now above 100.
		Assert.Contains("button UnlockButton", Last(o, "text Title: game over"));
		// The saved stars are the gift's 100 plus one more.
		Assert.Equal(101, BitReader.Stars(play.Data));
	}

	[Fact]
	public void UnlockSpendsAHundredStarsOnARandomCharacter()
	{
		Play play = Play.Returning(150);
		string o = play.Run(Die + "touch UnlockButton;frames 30;show;touch ButtonA;frames 30;show");
		Assert.Contains("text Caption: Congratulations!", o);
		// 150 minus the unlock's 100 leaves 50, which the game-over screen shows and the profile
		// saves. The saved selection is no longer character 0.
		Assert.Contains("text Stars: 50", Last(o, "text Title: game over"));
		Assert.Equal(50, BitReader.Stars(play.Data));
		Assert.NotEqual(0, BitReader.Selected(play.Data));
	}

	[Fact]
	public void VideoRewardAddsTwentyStars()
	{
		Play play = Play.Returning(0);
		string o = play.Run(Die + "touch VideoButton;frames 5;show");
		Assert.Contains("Rewarded video shown", o);
		// The video completes during the touch itself, so no waiting message appears before the
		// 20-star reward.
		Assert.DoesNotContain("text Message: please wait...", o);
		Assert.Contains("text Amount: 20", o);
		Assert.Equal(20, BitReader.Stars(play.Data));
	}

	[Fact]
	public void CameraGrabsTheScoreAndTheSharePictureSharesIt()
	{
		string o = Play.Returning(0, best: 7).Run(Die + "touch CameraButton;frames 5;show;touch SharePicture");
		Assert.Contains("button SharePicture", o);
		// The share text carries the score of 0, and the picture is the 512 by 512 grab made by
		// the camera button.
		Assert.Contains("Share sheet: \"I just scored 0 in #TheFloorIsLava !\" with 512x512 image", o);
	}

	[Fact]
	public void LikeOpensThePageAndUnlocksCharacterOneOrSaysOffline()
	{
		Play play = Play.Returning(0);
		// While offline, the like button shows an error popup, which ButtonA closes. Back online,
		// the same button opens the page and marks character 1 as owned.
		string o = play.Run(Die + "offline;touch LikeButton;frames 30;show;touch ButtonA;frames 30;online;touch LikeButton");
		Assert.Contains("text Caption: error", o);
		Assert.Contains("OpenURL: " + clAndroidTools.cFACEBOOK_PAGE_URL, o);
		Assert.True(BitReader.Owned(play.Data, 1));
	}

	[Fact]
	public void RateOpensTheStoreAndStopsPromptsLeaderboardShows()
	{
		Play play = Play.Returning(0);
		string o = play.Run(Die + "touch RateButton;touch LeaderboardButton");
		Assert.Contains("OpenURL: market://details?id=", o);
		Assert.Contains("Leaderboard shown", o);
		// Rating turns off further rate prompts in the saved profile.
		Assert.False(BitReader.RateEnabled(play.Data));
	}
}
