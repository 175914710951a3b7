// The popup prefabs (Menus/Popups/...), in the order of clPopupManager's POPUP_ID constants.
using UnityEngine;
using static Make;

/// <summary>
/// Builds the popup prefabs and registers each one under clPopupManager.cPREFAB_POPUP_PATH plus its
/// name.
/// </summary>
static class Popups
{
	/// <summary>
	/// Eleven ids map onto eight prefabs. PopupOk appears at 0 and 4, and PopupNoButtons at 3, 5
	/// and 8, so those ids share one tree. Entries are read by position.
	/// </summary>
	public static readonly string[] Names = { "PopupOk", "PopupYesNo", "PopupYesNoCancel", "PopupNoButtons", "PopupOk",
		"PopupNoButtons", "PopupUnlock", "PopupEarnedStars", "PopupNoButtons", "PopupSocialShare", "PopupNewsfeed" };

	public static void Register()
	{
		// One root variable is reused as each builder's out parameter. Every Register call must
		// come before the next builder overwrites it.
		GameObject root;
		Ok<clPopupOk>("PopupOk", out root);
		Resources.Register(clPopupManager.cPREFAB_POPUP_PATH + "PopupOk", root);

		// Yes/no is built on Base, not Ok, so it gets two labelled buttons at x -2 and 2 instead
		// of one centered button.
		clPopupYesNo yesNo = Base<clPopupYesNo>("PopupYesNo", out root);
		yesNo.caption = Text("Caption", yesNo.pivot.transform, 0, 2, "");
		yesNo.message = Text("Message", yesNo.pivot.transform, 0, 0.5f, "");
		yesNo.buttonA = Labelled("ButtonA", yesNo.pivot, -2, out yesNo.buttonAText);
		yesNo.buttonB = Labelled("ButtonB", yesNo.pivot, 2, out yesNo.buttonBText);
		Resources.Register(clPopupManager.cPREFAB_POPUP_PATH + "PopupYesNo", root);

		clPopupYesNoCancel three = Base<clPopupYesNoCancel>("PopupYesNoCancel", out root);
		three.caption = Text("Caption", three.pivot.transform, 0, 2, "");
		three.message = Text("Message", three.pivot.transform, 0, 0.5f, "");
		// Three labelled buttons sit at x -3, 0 and 3, all at y -2.
		three.buttonA = Labelled("ButtonA", three.pivot, -3, out three.buttonAText);
		three.buttonB = Labelled("ButtonB", three.pivot, 0, out three.buttonBText);
		three.buttonC = Labelled("ButtonC", three.pivot, 3, out three.buttonCText);
		Resources.Register(clPopupManager.cPREFAB_POPUP_PATH + "PopupYesNoCancel", root);

		clPopupNoButtons none = Base<clPopupNoButtons>("PopupNoButtons", out root);
		none.caption = Text("Caption", none.pivot.transform, 0, 2, "");
		none.message = Text("Message", none.pivot.transform, 0, 0.5f, "");
		Resources.Register(clPopupManager.cPREFAB_POPUP_PATH + "PopupNoButtons", root);

		// Ok requires a clPopupOk, so this popup inherits the caption, the message and the single
		// centered ButtonA. It then adds a player pivot.
		clPopupFunnyUnlock unlock = Ok<clPopupFunnyUnlock>("PopupUnlock", out root);
		unlock.pPlayerPivot = Obj("PlayerPivot", unlock.pivot.transform, 0, 0).transform;
		Resources.Register(clPopupManager.cPREFAB_POPUP_PATH + "PopupUnlock", root);

		clPopupEarnedStars stars = Ok<clPopupEarnedStars>("PopupEarnedStars", out root);
		// The amount text sits at y -0.5, between the message (0.5) and the button row (-2).
		stars.txtAmount = Text("Amount", stars.pivot.transform, 0, -0.5f, "");
		Resources.Register(clPopupManager.cPREFAB_POPUP_PATH + "PopupEarnedStars", root);

		clPopupSocialShare share = Base<clPopupSocialShare>("PopupSocialShare", out root);
		// The share popup's ButtonA has neither a notification nor a label. The five share buttons
		// each carry their own notification.
		share.buttonA = Button("ButtonA", share.pivot.transform, 0, -4, "");
		Button("FreeGamesButton", share.pivot.transform, -3, 1, "NTF_POP_SHARE_FREE_GAMES");
		Button("GooglePlusButton", share.pivot.transform, -1, 1, "NTF_POP_SHARE_GOOGLE_PLUS");
		Button("FacebookButton", share.pivot.transform, 1, 1, "NTF_POP_SHARE_FACEBOOK");
		Button("TwitterButton", share.pivot.transform, 3, 1, "NTF_POP_SHARE_TWITTER");
		Button("FriendsButton", share.pivot.transform, 0, -1, "NTF_POP_SHARE_FRIENDS");
		Resources.Register(clPopupManager.cPREFAB_POPUP_PATH + "PopupSocialShare", root);

		clPopupNewsfeed news = Base<clPopupNewsfeed>("PopupNewsfeed", out root);
		Text("Title", news.pivot.transform, 0, 5, clLocStrings.cLST_NEWSFEED_TITLE[0]);
		news.newsFeedImage = Add<SpriteRenderer>("NewsImage", news.pivot.transform, 0, 1);
		news.buttonA = Button("ButtonA", news.pivot.transform, -2, -4, "");
		// Newsfeed buttons get a fixed label from entry 0 of each localized array, unlike Labelled
		// buttons whose text the manager fills.
		news.buttonA.gameObject.AddComponent<TextMesh>().text = clLocStrings.cLST_NEWSFEED_BTN_GET_NOW[0];
		news.buttonB = Button("ButtonB", news.pivot.transform, 2, -4, "");
		news.buttonB.gameObject.AddComponent<TextMesh>().text = clLocStrings.cLST_NEWSFEED_BTN_LATER[0];
		Resources.Register(clPopupManager.cPREFAB_POPUP_PATH + "PopupNewsfeed", root);
	}

	/// <summary>
	/// Shown and hidden positions are both the origin, so a show or hide on this pivot does not
	/// move it.
	/// </summary>
	static T Base<T>(string name, out GameObject root) where T : clPopup
	{
		root = Obj(name);
		T popup = root.AddComponent<T>();
		popup.pivot = Pivot("Pivot", root.transform, 0, 0, 0, 0);
		return popup;
	}

	/// <summary>
	/// Adds the parts shared by every OK-style popup: caption at y 2, message at y 0.5, and one
	/// labelled button centered at x 0.
	/// </summary>
	static T Ok<T>(string name, out GameObject root) where T : clPopupOk
	{
		T popup = Base<T>(name, out root);
		popup.caption = Text("Caption", popup.pivot.transform, 0, 2, "");
		popup.message = Text("Message", popup.pivot.transform, 0, 0.5f, "");
		popup.buttonA = Labelled("ButtonA", popup.pivot, 0, out popup.buttonAText);
		return popup;
	}

	/// <summary>A popup button with its label on the same object; the manager sets both.</summary>
	static clMenuTouchComponent Labelled(string name, clMenuPositionComponent pivot, float x, out TextMesh label)
	{
		// Every labelled button sits at y -2 with an empty notification. Only x varies by caller.
		clMenuTouchComponent button = Button(name, pivot.transform, x, -2, "");
		label = button.gameObject.AddComponent<TextMesh>();
		return button;
	}
}
