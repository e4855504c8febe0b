/*
 * Handles menu button clicks. Most handlers play a click sound through SoundController, then drive
 * this object's Animator with a trigger, bool or integer, and some also write static game
 * settings. Settings navigation records the current home state on a SettingUIManager that is
 * looked up in OnEnable and cached in a static field, so all ButtonManager instances share one
 * lookup. The best-score button authenticates the local game-services user when needed and fires
 * its trigger only after authentication succeeds. A flag guards restore-purchase requests; it is
 * cleared, and the handler removed, when the restore-finished event arrives.
 */
using UnityEngine;

using CardGameFramework;

using UnityEngine.SceneManagement;

using VoxelBusters.Utility;
using VoxelBusters.NativePlugins;

public class ButtonManager : MonoBehaviour {

    /// <summary>
    /// Static, so one lookup serves every instance; it stays null if no SettingUIManager exists,
    /// and OnEnable tries again on the next enable.
    /// </summary>
    private static SettingUIManager m_settingUIManager;
    /// <summary>
    /// True from a restore request until its finished event arrives; presses in between are
    /// ignored.
    /// </summary>
    private bool performRestoreIAP;

    private void OnEnable() {
        if (m_settingUIManager == null)
        {
            m_settingUIManager = FindObjectOfType<SettingUIManager> ();
        }
    }

    public void OnClickGoToSettings()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.buttonForwardSound, 0.1f);

        // States other than HOME and HOME_OVERLAY leave UIStateBeforeSetting as it was, but the
        // settings trigger below still fires.
        if (UIManager.Instance.currentState == UIState.HOME)
        {
            m_settingUIManager.UIStateBeforeSetting = UIState.HOME;
        }
        else if(UIManager.Instance.currentState == UIState.HOME_OVERLAY)
        {
            m_settingUIManager.UIStateBeforeSetting = UIState.HOME_OVERLAY;
        }
        GetComponent<Animator>().SetTrigger(AnimationHashID.TriggerGameSetting);
    }

    public void OnClickBestScore()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.buttonForwardSound, 0.1f);

        if (NPBinding.GameServices.LocalUser.IsAuthenticated)
        {
            GetComponent<Animator>().SetTrigger(AnimationHashID.TriggerBestScore);
        }
        else
        {
            // The callback runs later. On failure it only logs, so the best-score screen opens
            // only after a successful sign-in.
            NPBinding.GameServices.LocalUser.Authenticate((bool _success, string _error) => {
                Utilities.DebugLog("Local user authentication finished.");
                Utilities.DebugLog(string.Format("Error= {0}.", _error.GetPrintableString()));

                if (_success)
                {
                    Utilities.DebugLog(string.Format("Local user details= {0}.", NPBinding.GameServices.LocalUser));
                    GetComponent<Animator>().SetTrigger(AnimationHashID.TriggerBestScore);
                }

            });
        }
    }

    public void OnClickExit()
    {
        Utilities.DebugLog("call on click exit");

        SoundController.Instance.PlaySound(SoundController.Instance.buttonBackSound, 0.1f);

    }

    public void OnClickExitOverlayMenu()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.buttonBackSound, 0.1f);
        GetComponent<Animator>().SetTrigger(AnimationHashID.TriggerExitSubMenu);
    }

    public void OnClickOpenOverlayMenu(string overlayMenu)
    {
        SoundController.Instance.PlaySound(SoundController.Instance.buttonForwardSound, 0.1f);
        // overlayMenu must name a bool parameter on this Animator; this method sets it true, and
        // nothing in this class sets it back to false.
        GetComponent<Animator>().SetBool(overlayMenu, true);
    }

    public void OnClickStrategyMode()
    {
        SoundController.Instance.PlayDrawOneCardSound(0.2f);

        PlaySoundOnSelectingGameMode();

        GetComponent<Animator>().SetTrigger(AnimationHashID.TriggerStrategyMode);
        // CurrentGameMode is static, so later game and analytics code reads the mode chosen here.
        GameModeManager.currentGameMode = GameModeManager.GameMode.Strategy;
    }

    public void OnClickClassicMode()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.buttonForwardSound, 0.1f);

        PlaySoundOnSelectingGameMode();

        GetComponent<Animator>().SetTrigger(AnimationHashID.TriggerClassicMode);
        GameModeManager.currentGameMode = GameModeManager.GameMode.Classic;
    }

    public void OnClickReturnHome()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.buttonBackSound, 0.1f);
        GetComponent<Animator>().SetTrigger(AnimationHashID.TriggerGameExit);
    }

    public void OnClickRestartGame()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.buttonBackSound, 0.1f);
        GetComponent<Animator>().SetTrigger(AnimationHashID.TriggerGameRestart);
        // If the scene has no CardGamelogic, only the sound and the animation happen.
        CardGamelogic cardGamelogic = FindObjectOfType<CardGamelogic>();
        if (cardGamelogic != null)
        {
            // The board is reset before cards are dealt, so the deal starts from a fresh layout.
            cardGamelogic.RestartGame();
            cardGamelogic.DealCards();
        }
    }

    public void OnClickNewGame()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.buttonBackSound, 0.1f);
        GetComponent<Animator>().SetTrigger(AnimationHashID.TriggerGameRestart);
        CardGamelogic cardGamelogic = FindObjectOfType<CardGamelogic>();
        if (cardGamelogic != null)
        {
            // Same flow as OnClickRestartGame, but calls NewGame before dealing instead of
            // RestartGame.
            cardGamelogic.NewGame();
            cardGamelogic.DealCards();
        }
    }

    public void PlaySoundOnSelectingGameMode()
    {
        SoundController.Instance.PlaySoundWithDelay(SoundController.Instance.mainSource, SoundController.Instance.soundOnSelectingGameMode, 0f, 0.1f);
    }

    public void TurnOffGameScreenPrompt()
    {
        GetComponent<Animator>().SetTrigger(AnimationHashID.TriggerGameScreenPrompt);
    }

    public void OnClickTutorialButton()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.buttonForwardSound, 0.1f);
        GetComponent<Animator>().SetTrigger(AnimationHashID.TriggerGameTutorial);
    }

    public void OpenTermServiceLink()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.buttonForwardSound, 0.1f);
        Application.OpenURL("http://www.gamestudio.example/terms-of-service/");
    }

    public void OnRestoreIAPButtonPress()
    {
        // Repeated presses while a restore is pending return here, so only one handler is ever
        // attached.
        if (performRestoreIAP) return;

        performRestoreIAP = true;

        Utilities.DebugLog("Attemp restore IAP purchases");

        // The handler is attached before RestorePurchases is called, so a finished event raised at
        // once is still caught.
        Billing.DidFinishRestoringPurchasesEvent += OnDidFinishRestoringPurchases;
        NPBinding.Billing.RestorePurchases();
    }

    /// <summary>
    /// Runs on both success and error. The transactions are not processed here; only the flag is
    /// reset and the handler detached, which lets a later press start a new restore.
    /// </summary>
    private void OnDidFinishRestoringPurchases(BillingTransaction[] _transactions, string _error) {
        Utilities.DebugLog("set restore IAP flag back to false");
        performRestoreIAP = false;

        Billing.DidFinishRestoringPurchasesEvent -= OnDidFinishRestoringPurchases;
    }

    public void OnSelect1CardOption()
    {
        // The Animator integer mirrors the chosen count (1 or 3) so the option can show as
        // selected.
        GetComponent<Animator>().SetInteger(AnimationHashID.DrawnCardSelected, 1);
        // CardsPerDraw is static and is read elsewhere, for example by DisableObjectWhenIn3Cards.
        CardGamelogic.CardsPerDraw = 1;
    }

    public void OnSelect3CardsOption()
    {
        GetComponent<Animator>().SetInteger(AnimationHashID.DrawnCardSelected, 3);
        CardGamelogic.CardsPerDraw = 3;

    }

    public void OnSelect1CardOptionLeaderBoard()
    {
        GetComponent<Animator>().SetInteger(AnimationHashID.DrawnCardSelected, 1);
        // The leaderboard variants write GameServicesManager.DrawCardsOption and leave
        // CardsPerDraw unchanged.
        GameServicesManager.DrawCardsOption = 1;
    }

    public void OnSelect3CardsOptionLeaderBoard()
    {
        GetComponent<Animator>().SetInteger(AnimationHashID.DrawnCardSelected, 3);
        GameServicesManager.DrawCardsOption = 3;
    }
}
