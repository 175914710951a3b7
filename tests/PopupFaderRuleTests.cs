/*
 * Starts the scene in this process and opens popups through the menu manager's popup manager, and
 * fades through the screen fader's static calls. Each test then steps frames and inspects the
 * popup instances, their shadows and the printed button lists. ResultObserver is registered for a
 * named notification, so a closing popup's result can be read from the notification's data under
 * HASH_RESULT.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ResultObserver : MonoBehaviour
{
	public int pResult = -1;
	/// <summary>
	/// Reads the result that the popup posts in the notification's data dictionary.
	/// </summary>
	public void NTF_TEST_RESULT(clNotification n) { pResult = (int)n.pData[clPopupManager.HASH_RESULT]; }
}

/// <summary>The popups' z order, result posting and auto dismiss, the popup types, and the screen fader's rules.</summary>
public class PopupFaderRuleTests
{
	static clPopupManager Manager()
	{
		Game.Start(Profile.Write(Profile.NewFolder(), 0));
		Game.Do("frames 60");
		return clGameRefs.pMenuManager.pScript.pPopupManager;
	}

	[Fact]
	public void EachPopupTypeOpensInFrontOfTheOlderOnesWithItsTexts()
	{
		clPopupManager m = Manager();
		// The first argument selects the popup type. Captions, messages and button labels follow,
		// then the notification to post, or null for none.
		int[] ids = {
			m.RequestPopupOK(0, "cap", "msg", "ok", null), m.RequestPopupYesNo(1, "cap", "msg", "yes", "no", null),
			m.RequestPopupYesNoCancel(2, "cap", "msg", "a", "b", "c", null), m.RequestPopupNoButtons(3, "cap", "msg", null),
			m.RequestPopupNoButtons(5, "cap", "wait", null), m.RequestPopupOK(6, "cap", "", "ok", null),
			m.RequestPopupOK(7, "cap", "msg", "ok", null), m.RequestPopupOK(9, "", "", "", null), m.RequestPopupYesNo(10, "", "", "", "", null) };
		// A fresh manager hands out ids counting up from 1.
		Assert.Equal(Enumerable.Range(1, 9), ids);
		// Each newer popup sits one unit lower in z, starting at -6, so ids 1 to 9 get -6 to -14.
		for (int i = 0; i < ids.Length; i++)
			Assert.Equal(-6f - i, m.GetPopupInstanceByID(ids[i]).transform.position.z);
		Assert.Equal("c", ((clPopupYesNoCancel)m.GetPopupInstanceByID(3)).buttonCText.text);
		Assert.Equal("wait", ((clPopupNoButtons)m.GetPopupInstanceByID(5)).message.text);
		// Every popup brings its own fade shadow.
		Assert.Equal(9, Object.FindObjectsOfType<clFadeShadow>().Length);
		Game.Do("frames 1");
		// Only the button lines of the dump are kept; just the newest popup, a yes/no, lists its
		// two buttons.
		string buttons = string.Concat(Output.Of(() => Game.Do("show")).Split('\n').Where(l => l.StartsWith("button")).Select(l => l + "\n"));
		Assert.Equal("button ButtonA\nbutton ButtonB\n", buttons);
	}

	[Fact]
	public void AButtonClosesItsPopupAndPostsTheResultToTheCaller()
	{
		clPopupManager m = Manager();
		ResultObserver observer = new GameObject("Observer").AddComponent<ResultObserver>();
		// The popup posts its result under the notification name it was given.
		clNotificationCenter.AddObserver(observer, "NTF_TEST_RESULT");
		int id = m.RequestPopupYesNoCancel(2, "cap", "msg", "a", "b", "c", "NTF_TEST_RESULT");
		Game.Do("frames 1;touch ButtonB;frames 60");
		// Button B of a three-button popup reports RESULT_BTN_B.
		Assert.Equal(clPopupManager.RESULT_BTN_B, observer.pResult);
		Assert.Null(m.GetPopupInstanceByID(id));
		// Closing removes both the popup and its shadow from the scene.
		Assert.Empty(Object.FindObjectsOfType<clPopup>());
		Assert.Empty(Object.FindObjectsOfType<clFadeShadow>());
	}

	[Fact]
	public void NoButtonsPopupDismissesItselfAfterItsTime()
	{
		clPopupManager m = Manager();
		// With true and a time of 1, the popup closes by itself: it is still there after 58 frames
		// and gone three frames later.
		int id = m.RequestPopupNoButtons(3, "cap", "msg", null, true, 1f);
		Game.Do("frames 58");
		Assert.NotNull(m.GetPopupInstanceByID(id));
		Game.Do("frames 3");
		Assert.Null(m.GetPopupInstanceByID(id));
		// A popup that has already been dismissed cannot be dismissed again.
		Assert.False(m.RequestDismissPopUp(id));
	}

	[Fact]
	public void SocialShareButtonsOpenTheirPagesAndShareTheScore()
	{
		clPopupManager m = Manager();
		clGameRefs.pProfileManager.mSetScore(12);
		m.RequestPopupOK(clPopupManager.POPUP_ID_SOCIAL_SHARE, "", "", "", null);
		// Four of the buttons open pages; the friends button shares the score instead.
		string o = Output.Of(() => Game.Do("frames 1;touch FreeGamesButton;touch GooglePlusButton;touch FacebookButton;touch TwitterButton;touch FriendsButton"));
		Assert.Equal(4, System.Text.RegularExpressions.Regex.Matches(o, "OpenURL: ").Count);
		Assert.Contains("OpenURL: " + clAndroidTools.cFACEBOOK_PAGE_URL, o);
		// The score of 12, set before the popup opened, appears in the shared text.
		Assert.Contains("Share sheet: \"I Just Scored  12 in #CubeRoll!", o);
		// Changing the language index switches the share text to that language's wording.
		clGameData.pLocalization.pLanguageIdx = 3;
		Assert.Contains("Share sheet: \"Peux-tu battre mon score ? 12 points dans", Output.Of(() => Game.Do("touch FriendsButton")));
		clGameData.pLocalization.pLanguageIdx = 4;
		Assert.Contains("Share sheet: \"你能超过我的分数吗？12 分", Output.Of(() => Game.Do("touch FriendsButton")));
	}

	[Fact]
	public void NewsfeedShowsTheSavedImageAndGetNowOpensTheStore()
	{
		clPopupManager m = Manager();
		// Arbitrary bytes, which are expected back unchanged.
		byte[] image = { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3 };
		// The newsfeed popup loads its image from this file in the data folder.
		File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "newsfeed.jpg"), image);
		clPopupNewsfeed news = (clPopupNewsfeed)m.GetPopupInstanceByID(m.RequestPopupYesNo(clPopupManager.POPUP_ID_NEWSFEED, "", "", "", "", null));
		Game.Do("frames 1");
		// After one frame, the texture holds exactly the file's bytes.
		Assert.Equal(image, news.newsFeedImage.sprite.texture.pImageBytes);
		Assert.Contains("OpenURL: " + clGameRefs.pNewsManager.pStoreURL, Output.Of(news.NTF_BTN_GET_NOW));
	}

	[Fact]
	public void FaderRunsItsFadesAndRemovesItselfWhenNoneIsLeft()
	{
		Manager();
		// Each mFade call returns whether the fader accepted the request for that id.
		Assert.True(clScreenFader.mFade(3, Color.black, 0f, 1f, 0.5f, true));
		Game.Do("frames 10");
		// A second request on id 3 is accepted while its first fade is still running.
		Assert.True(clScreenFader.mFade(3, Color.black, 0f, 1f, 9f, true));
		Game.Do("frames 25");
		// After 35 frames, a 0-to-1 fade on id 3 is refused, while the reverse 1-to-0 fade is
		// accepted.
		Assert.False(clScreenFader.mFade(3, Color.black, 0f, 1f, 0.5f, false));
		Assert.True(clScreenFader.mFade(3, Color.black, 1f, 0f, 0.5f, false));
		Assert.True(clScreenFader.mFade(4, Color.white, 0f, 1f, 0.5f, false));
		Assert.True(clScreenFader.mFade(5, Color.black, 0.5f, 0.5f, 0.5f, true));
		Game.Do("frames 40");
		// After 40 more frames, these two requests are refused.
		Assert.False(clScreenFader.mFade(3, Color.black, 1f, 0f, 0.5f, true));
		Assert.False(clScreenFader.mFade(5, Color.black, 0.5f, 0.5f, 0.5f, true));
		// Killing fade 4 leaves the fader object in the scene for now; two frames later, with no
		// fade left, it has removed itself.
		clScreenFader.mFadeKill(4);
		Assert.NotNull(Object.FindObjectOfType(typeof(clScreenFader)));
		Game.Do("frames 2");
		Assert.Null(Object.FindObjectOfType(typeof(clScreenFader)));
	}
}
