/*
 * Checks the main menu, the saved profile and the camera. Some tests run the host with a script;
 * others start the scene in this process and call components directly. The in-process tests start
 * from a written profile, step frames with Game.Do, then read component fields, sprites,
 * transforms or the profile manager. The restart tests call Game.Start twice on one folder, so the
 * second load reads what the first one saved.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Issue 8's jobs: the main menu's buttons, the popups, the profile, the fader and the camera.</summary>
public class MenuTests
{
	[Fact]
	public void MainMenuLikeRateAndLeaderboard()
	{
		Play play = new Play();
		// The offline touch opens nothing, so exactly two page openings come from the two online
		// touches.
		string o = play.Run("frames 60;offline;touch LikeButton;frames 30;show;touch ButtonA;frames 30;online;touch LikeButton;touch LikeButton;touch RateButton;touch LeaderboardButton");
		Assert.Contains("text Caption: error", o);
		Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(o, "OpenURL: " + clAndroidTools.cFACEBOOK_PAGE_URL).Count);
		Assert.Contains("OpenURL: market://details?id=", o);
		Assert.Contains("Leaderboard shown", o);
		Assert.True(BitReader.Owned(play.Data, 1));
		Assert.False(BitReader.RateEnabled(play.Data));
	}

	[Fact]
	public void SoundButtonTurnsSoundOffAndOnWithItsIcon()
	{
		Game.Start(Profile.Write(Profile.NewFolder(), 0));
		Game.Do("frames 60;touch SoundButton");
		clSubMain menu = Game.Find<clSubMain>();
		// One touch turns both the sound effects and the music off, and switches the icon to the
		// second sprite.
		Assert.False(clGameRefs.pSoundManager.mGetSoundCapabilities() || clGameRefs.pSoundManager.mGetMusicCapabilities());
		Assert.Same(menu.soundFxSprites[1], menu.soundButtonSprite.sprite);
		Game.Do("touch SoundButton");
		Assert.True(clGameRefs.pSoundManager.mGetSoundCapabilities() && clGameRefs.pSoundManager.mGetMusicCapabilities());
		// Turning the sound back on plays the tap sound, which the sound source records as its
		// last one-shot.
		Assert.Equal("Button_tap", clGameRefs.pSoundManager.pSoundSource.pLastOneShot.name);
		Assert.Same(menu.soundFxSprites[0], menu.soundButtonSprite.sprite);
	}

	[Fact]
	public void ShopButtonGlowsOnlyWithAnAffordableCharacter()
	{
		Game.Start(Profile.Write(Profile.NewFolder(), 99));
		Game.Do("frames 60");
		// At 99 stars no character is affordable, and the shop button keeps its normal scale.
		Assert.Equal(1f, Game.Find<clSubMain>().shopScaler.transform.localScale.x);
		Game.Start(Profile.Write(Profile.NewFolder(), 100));
		Game.Do("frames 60");
		Transform shop = Game.Find<clSubMain>().shopScaler.transform;
		// At 100 stars the button is scaled up and carries the reward effect as its first child.
		Assert.True(shop.localScale.x > 1.2f);
		Assert.Equal("MenuRewardCollect", shop.GetChild(0).name);
	}

	[Fact]
	public void ProfileSurvivesARestart()
	{
		string data = Profile.NewFolder();
		// The folder has no profile yet, so this start creates a new one.
		Game.Start(data);
		clProfileManager p = clGameRefs.pProfileManager;
		// Setting the score to 9 and then 4 leaves 9 as the best and 4 as the last score.
		p.mSetScore(9); p.mSetScore(4); p.mAddShopTokens(77); p.mSetShopIndex(5); p.mSetTutorial(false); p.mSetNoAds();
		clSubShop.UnlockSpecificBallSilent(5);
		p.mSetRate(2);
		// Loading the same folder again reads back what the setters saved.
		Game.Start(data);
		p = clGameRefs.pProfileManager;
		Assert.Equal(new[] { 4, 9, 77, 5 }, new[] { p.mGetScore(), p.mGetBestScore(), p.mGetShopTokens(), p.mGetShopIndex() });
		Assert.True(p.mGetShopPurchaseState(5) && p.mGetNoAds() && !p.mGetTutorial() && !p.mGetRateEnabled());
	}

	[Fact]
	public void VersionOneProfileLoadsAndIsSavedAsVersionTwo()
	{
		string data = Profile.NewFolder();
		Directory.CreateDirectory(data);
		using (BinaryWriter b = new BinaryWriter(File.Create(Path.Combine(data, "profiles.dat"))))
		{
			// The version-1 layout has the same leading fields as version 2, here with best 8,
			// stars 42 and selection 15, but only 16 owned flags.
			b.Write(1); b.Write(false); b.Write(0); b.Write(3); b.Write(6); b.Write(8); b.Write(0); b.Write(42); b.Write(15);
			// Owned flags are set for characters 0 and 15.
			for (int i = 0; i < 16; i++) b.Write(i == 0 || i == 15);
			b.Write(true); b.Write(true); b.Write(false); b.Write(2); b.Write(true);
		}
		// Console output is captured during the load so the upgrade message can be found.
		string log = Output.Of(() => Game.Start(data));
		Assert.Contains("Upgraded profiles from V1 to V2", log);
		clProfileManager p = clGameRefs.pProfileManager;
		// After the upgrade, the flags beyond the old 16 start out unowned.
		Assert.True(p.mGetShopPurchaseState(15) && !p.mGetShopPurchaseState(16) && p.mGetNoAds());
		Assert.Equal(new[] { 42, 15, 8 }, new[] { p.mGetShopTokens(), p.mGetShopIndex(), p.mGetBestScore() });
		// Saving writes the version-2 layout, so BitReader's version-2 offsets find the
		// carried-over stars and owned flag.
		p.mSaveData();
		Assert.Equal(2, BitReader.Version(data));
		Assert.Equal(42, BitReader.Stars(data));
		Assert.True(BitReader.Owned(data, 15));
	}

	[Fact]
	public void CameraShakesWhenThePlayerIsHitAndComesBack()
	{
		Game.Start(Profile.Write(Profile.NewFolder(), 0));
		Game.Do("frames 60;touch PlayButton;frames 5");
		clMainCamera cam = clGameRefs.pMainCamera.pScript;
		Vector3 rest = cam.transform.position;
		// Reports a contact with enemy 1 to the jumper, as a hit on the player.
		clGameRefs.pEngine.pScript.jumper.NotifyEnemyOfContact(1, 0);
		bool moved = false;
		// The shake may pass back through the resting position, so any frame spent away from it
		// counts as movement.
		for (int i = 0; i < 25; i++) { Engine.RunFrame(); moved |= cam.transform.position != rest; }
		Assert.True(moved && cam.isShaking);
		Game.Do("frames 10");
		Assert.False(cam.isShaking);
		// Once the shaking stops, the camera is back exactly where it started.
		Assert.Equal(rest, cam.transform.position);
	}

	[Fact]
	public void ScreenGrabFillsTheShareTextureAfterTheNextFrame()
	{
		Game.Start(Profile.Write(Profile.NewFolder(), 0));
		Game.Do("frames 2");
		clMainCamera cam = clGameRefs.pMainCamera.pScript;
		cam.RequestGrabScreen();
		// The grab is not read on the frame that requests it; it is filled within the next few
		// frames.
		Assert.Equal(0, cam.sharePictureGrab.pReadCount);
		Game.Do("frames 3");
		Assert.Equal(1, cam.sharePictureGrab.pReadCount);
	}
}
