/*
 * Shows a rate-the-app prompt with three buttons. Yes stores 1 under the "appRating" PlayerPrefs
 * key and opens the store page. No stores -1. Later stores nothing but resets
 * CardGamelogic.gameWinCount. Each button then moves the UI to GAME_WIN.
 */
using UnityEngine;
using UnityEngine.UI;
using CardGameFramework;

public class AppRating : MonoBehaviour
{
    public Button YesButton;
    public Button NoButton;
    public Button LaterButton;

    static string appRatingKey = "appRating";
    /// <summary>
    /// Any nonzero stored value counts as rated, whether 1 from Yes or -1 from No. Only a missing
    /// key or 0 reads false.
    /// </summary>
    public static bool IsAppRated
    {
        get
        {
            return PlayerPrefs.GetInt(appRatingKey, 0) != 0;
        }
    }

    /// <summary>
    /// Listeners are added each time the object is enabled and removed when it is disabled.
    /// </summary>
    void OnEnable()
    {
        YesButton.onClick.AddListener(OnPressYesButton);
        NoButton.onClick.AddListener(OnPressNoButton);
        LaterButton.onClick.AddListener(OnPressLaterButton);
    }

    void OnDisable()
    {
        YesButton.onClick.RemoveListener(OnPressYesButton);
        NoButton.onClick.RemoveListener(OnPressNoButton);
        LaterButton.onClick.RemoveListener(OnPressLaterButton);
    }

    void OnPressYesButton()
    {
        PlayerPrefs.SetInt(appRatingKey, 1);
        Application.OpenURL(Constants.storeURL);
        UIManager.Instance.ChangeState(UIState.GAME_WIN);
    }

    void OnPressNoButton()
    {
        PlayerPrefs.SetInt(appRatingKey, -1);
        UIManager.Instance.ChangeState(UIState.GAME_WIN);
    }

    void OnPressLaterButton()
    {        
        // Later leaves the key unset, so IsAppRated stays false and only the win count starts
        // over.
        CardGamelogic.gameWinCount = 0;
        UIManager.Instance.ChangeState(UIState.GAME_WIN);
    }
}
