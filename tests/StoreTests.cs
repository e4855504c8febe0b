/*
 * Checks the store, score and ad buttons in two ways. PlayerRun scripts tap HOME and in-game
 * buttons, then match shown text and the order of billing and ad lines in the log. StorePaysTests
 * instead builds, in this process, the controllers one purchase passes through. It sets
 * Billing.StandInPays around a single click and reads the static ad flag, the hidden count badges
 * and the undo and hint counts afterwards. Because that state is static, the in-process tests
 * share one xUnit collection.
 */
using CardGameFramework;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;
using Xunit;
using static PlayerRun;

/// <summary>
/// Job 19: purchases; job 20: best score and boards; job 21: the native ad.
/// </summary>
public class StoreTests
{
	[Fact]
	public void UnpaidRemoveAdsLeavesAdsOnAndRestoreFindsNone()
	{
		var p = AtHome();
		string output = p.Run("wait 4", "click Button-RemoveAds", "click Button-Settings", "click Button-Restore", "show",
			"click Button-OK", "click Button-Close", "click Button-Strategy", "wait 2", "quit");
		Assert.Contains("text Message There were no purchases made on this account", ShowText(output, 1));
		Assert.Contains("button Button-RemoveAds", ShowText(output, 1));
		// The interstitial must be logged after the failed purchase; with failed checked for -1
		// first, a missing failure line cannot pass by comparison.
		int failed = p.Log.IndexOf("[billing] remove_ads FAILED");
		Assert.True(failed >= 0 && p.Log.IndexOf("[ad] interstitial") > failed, p.Log);
	}

	[Fact]
	public void WithoutInternetRemoveAdsAndRestoreSaySo()
	{
		var p = AtHome();
		// The variable is set before Run, so the started player sees no connection from its first
		// frame.
		p.Env["SOLITAIRE_OFFLINE"] = "1";
		string output = p.Run("wait 4", "click Button-RemoveAds", "show", "click Button-Settings", "click Button-Restore", "show", "quit");
		Assert.Contains("text Text-NoInternet Please enable your internet connection", ShowText(output, 1));
		// Offline, the button shows its notice and never calls billing, so no remove_ads line
		// appears at all.
		Assert.DoesNotContain("[billing] remove_ads", p.Log);
		Assert.Contains("text Message Please Enable Internet Connection!", ShowText(output, 2));
	}

	[Fact]
	public void BestScoreSignsInAndBoardsKeepTheirDrawOption()
	{
		var p = AtHome();
		string output = p.Run("wait 4", "click Button-BestScore", "show", "click Button-Close", "wait 1",
			"click Button-Boards", "click Button-Draw3", "show", "quit");
		// The best-score button signs in first; this log line shows the authentication finished
		// before the board opened.
		Assert.Contains("Local user authentication finished.", p.Log);
		Assert.Contains("text Title Best score", ShowText(output, 1));
		Assert.Contains("state UIManager LEADERBOARD", ShowText(output, 2));
		Assert.Contains("text Title Leaderboard, draw 3", ShowText(output, 2));
	}

	[Fact]
	public void NativeAdFillsTheMenuOverlay()
	{
		var p = AtHome();
		string output = p.Run("wait 4", "click Button-Strategy", "wait 2", "click Button-Menu", "show", "quit");
		Assert.Contains("text Title Stand-in ad", ShowText(output, 1));
		Assert.Contains("text SocialContext Blank placeholder", ShowText(output, 1));
		Assert.Contains("button Button-AdAction Learn more", ShowText(output, 1));
	}
}

/// <summary>
/// xUnit never runs classes in the same named collection in parallel. StorePaysTests, ThemeTests
/// and TutorialDeckTests create engine objects and change static values such as AdController.ShowAd
/// and the CardGamelogic counts, so they must run one at a time.
/// </summary>
[CollectionDefinition("In-process engine")]
public class InProcessEngineCollection { }

/// <summary>
/// Job 19 when the store takes payment: only a test's own call makes the billing stand-in pay, so this runs
/// in-process with the few objects a purchase goes through.
/// </summary>
[Collection("In-process engine")]
public class StorePaysTests
{
	[Fact]
	public void PaidRemoveAdsRemovesAdsAndMakesUndosAndHintsUnlimited()
	{
		// The three controllers exist before the button is made and clicked, since the purchase
		// path goes through them.
		new GameObject("ServerDataController").AddComponent<ServerDataController>();
		new GameObject("AdController").AddComponent<AdController>();
		new GameObject("IAPController").AddComponent<IAPController>();
		// The object stays inactive while components are added, so Unity runs their Awake and
		// OnEnable only at SetActive(true), after the button and badge arrays below are filled.
		var undoObject = new GameObject("UndoController");
		undoObject.SetActive(false);
		var undo = undoObject.AddComponent<UndoController>();
		var hint = undoObject.AddComponent<HintController>();
		undo.UndoButtons = new Button[0];
		undo.UndoCountText = new[] { Badge() };
		hint.HintButtons = new Button[0];
		hint.HintCountText = new[] { Badge() };
		undoObject.SetActive(true);
		// Reading back 0 shows hints are limited before the purchase, so the later reads of
		// HINT_COUNT can only come from the purchase.
		CardGamelogic.HintCount = 0;
		Assert.Equal(0, CardGamelogic.HintCount);
		var removeAds = new GameObject("Button-RemoveAds").AddComponent<OnClickRemoveAds>();

		Assert.True(AdController.ShowAd);
		// finally clears the flag even when the click throws, so later tests in the collection
		// never find billing set to pay.
		Billing.StandInPays = true;
		try { removeAds.OnPointerClick(null); }
		finally { Billing.StandInPays = false; }

		Assert.False(AdController.ShowAd);
		Assert.False(removeAds.gameObject.activeSelf);
		// Badge parents a Text-Count object to a Badge object, so the purchase hides the whole
		// badge and not just its text.
		Assert.False(undo.UndoCountText[0].transform.parent.gameObject.activeSelf);
		Assert.False(hint.HintCountText[0].transform.parent.gameObject.activeSelf);
		// Setting 0 and reading UNDO_COUNT back shows the count no longer goes down once
		// unlimited.
		CardGamelogic.UndoCount = 0;
		Assert.Equal(CardGamelogic.UNDO_COUNT, CardGamelogic.UndoCount);
		Assert.Equal(CardGamelogic.HINT_COUNT, CardGamelogic.HintCount);

		// A later game screen reads the saved purchase.
		CardGamelogic.UnLimitHint = false;
		// Turning the object off and on with a new badge runs its enable path again. With
		// UnLimitHint reset just above, the badge can only be hidden by reading the saved
		// purchase.
		undoObject.SetActive(false);
		hint.HintCountText = new[] { Badge() };
		undoObject.SetActive(true);
		Assert.False(hint.HintCountText[0].transform.parent.gameObject.activeSelf);
		CardGamelogic.HintCount = 0;
		Assert.Equal(CardGamelogic.HINT_COUNT, CardGamelogic.HintCount);
	}

	/// <summary>
	/// Returns the text, and the callers check its parent, the Badge object, for whether the badge
	/// is shown.
	/// </summary>
	static TextMeshProUGUI Badge()
	{
		var count = new GameObject("Text-Count");
		count.transform.SetParent(new GameObject("Badge").transform);
		return count.AddComponent<TextMeshProUGUI>();
	}
}
