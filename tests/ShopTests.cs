/*
 * Drives the shop through Play's command string and checks two things: the screen text shown by
 * "show" and the saved data read back by BitReader. Each test begins with Open, which waits,
 * touches ShopButton and waits for the shop to settle. Buying, unlocking and selecting are checked
 * as stars, owned flags and the selected index in play.Data.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Issue 6's jobs, played through the host.</summary>
public class ShopTests
{
	/// <summary>
	/// The trailing ';' lets further commands be appended directly.
	/// </summary>
	const string Open = "frames 60;touch ShopButton;frames 90;";

	[Fact]
	public void OpensOnTheSavedCharacterWithTheStarBalance()
	{
		string o = Play.Returning(50, 3, owned: new[] { 3 }).Run(Open + "show");
		Assert.Contains("text Stars: 50", o);
		// With 50 stars and character 3 owned, exactly two "Cost: 100" texts appear.
		Assert.Equal(2, Regex.Matches(o, "text Cost: 100").Count);
		Assert.Contains("button ShareButton", o);
	}

	[Fact]
	public void SwipeOntoAnOwnedCharacterSelectsIt()
	{
		Play play = Play.Returning(0, 0, owned: new[] { 2 });
		play.Run(Open + "drag -200;frames 60;drag -200;frames 60");
		Assert.Equal(2, BitReader.Selected(play.Data));
	}

	[Fact]
	public void BuyingALockedCharacterCostsAHundredStars()
	{
		Play play = Play.Returning(150);
		// With 100 stars the main menu's shop button glows, so the shop opens on the first locked one, 2.
		string o = play.Run(Open + "touch Character;frames 30;show;touch ButtonA;frames 30;drag -200;frames 60;touch Character;frames 5;show");
		Assert.Contains("text Caption: Congratulations!", o);
		Assert.Contains("text Message: not enough money!", o);
		Assert.Equal(50, BitReader.Stars(play.Data));
		Assert.True(BitReader.Owned(play.Data, 2));
		Assert.Equal(2, BitReader.Selected(play.Data));
	}

	[Fact]
	public void UnlockButtonSpendsAHundredOnARandomCharacterOrSaysNotEnough()
	{
		Play play = Play.Returning(150);
		// The first unlock succeeds and leaves 50, so the second one is refused.
		string o = play.Run(Open + "touch UnlockButton;frames 30;show;touch ButtonA;frames 60;touch UnlockButton;frames 30;show");
		Assert.Contains("text Caption: Congratulations!", o);
		Assert.Contains("text Message: not enough money!", o);
		int chosen = BitReader.Selected(play.Data);
		// chosen > 1 excludes the default character 0 and the Facebook one, 1.
		Assert.True(chosen > 1 && BitReader.Owned(play.Data, chosen));
		Assert.Equal(50, BitReader.Stars(play.Data));
	}

	[Fact]
	public void CharacterOneUnlocksThroughTheFacebookPageOrSaysOffline()
	{
		Play play = Play.Returning(0);
		// Offline the touch shows an error. Online it shows "please wait...", opens the page, and
		// is given 70 frames to unlock.
		string o = play.Run(Open + "drag -200;frames 60;offline;touch Character;frames 5;show;touch ButtonA;frames 30;online;touch Character;frames 5;show;frames 70");
		Assert.Contains("text Caption: error", o);
		Assert.Contains("text Message: please wait...", o);
		Assert.Contains("OpenURL: " + clAndroidTools.cFACEBOOK_PAGE_URL, o);
		Assert.True(BitReader.Owned(play.Data, 1));
		Assert.Equal(1, BitReader.Selected(play.Data));
	}

	[Fact]
	public void TouchingAnOwnedCharacterSharesIt()
	{
		string o = Play.Returning(0, 4, owned: new[] { 4 }).Run(Open + "touch Character;frames 3");
		Assert.Contains("Share sheet: \"Check out what I've just unlocked in #TheFloorIsLava\" with 512x512 image", o);
	}

	[Fact]
	public void NoAdsPurchaseIsRefusedByTheUnpaidStoreOrOffline()
	{
		string o = Play.Returning(0).Run(Open + "touch NoAdsButton;frames 5;show;touch ButtonA;frames 30;offline;touch NoAdsButton;frames 5;show");
		// "\\n" is a literal backslash-n in the logged text, not a line break.
		Assert.Contains("text Message: transaction\\nfailed!", o);
		Assert.Contains("text Message: please try\\nagain later...", o);
	}

	[Fact]
	public void BackReturnsToTheMainMenuAndAnAffordableCharacterLeadsTheShopToTheFirstLocked()
	{
		string o = Play.Returning(120, 0, owned: new[] { 2, 3 }).Run(Open + "show;touch BackButton;frames 60;show");
		// The log up to the main menu's TapToPlay text is the shop dump. The rest belongs to the
		// main menu.
		string shop = o.Substring(0, o.IndexOf("text TapToPlay"));
		Assert.Equal(2, Regex.Matches(shop, "text Cost: 100").Count);
		Assert.Contains("button ShareButton", shop);
		Assert.Contains("button PlayButton", o.Substring(o.IndexOf("text TapToPlay")));
	}
}
