/*
 * Sends Unity Analytics custom events about sessions and games. Awake records the session start
 * time and subscribes to UI state, undo and hint events; Start sends login and theme events once.
 * Entering GAME counts a played game and starts the game timer. GAME_WIN or GAME_LOSE counts the
 * result and sends a finish event, followed by the undo and hint counts gathered since the last
 * finish, which are then reset. Pausing the app sends the time since Awake or the last resume.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;
using CardGameFramework;

public class UnityAnalyticsController : MonoBehaviour {

    /// <summary>
    /// Session time origin, set in Awake and reset on every resume.
    /// </summary>
    float StartTime;
    /// <summary>
    /// Set on entering GAME and used to measure the length of the finished game.
    /// </summary>
    float StartGameTime;
    /// <summary>
    /// Undo and hint counts for the current game, reset to 0 after each finish event sends them.
    /// </summary>
    int UndoCalls;
    int HintCalls;
    /// <summary>
    /// Running totals since this component woke and never reset here, so each event reports a
    /// cumulative count; for example, the third win sends Count 3.
    /// </summary>
    int GameWin;
    int GameLose;
    int GamePlayed;

    void Awake()
    {
        StartTime = Time.time;

        UIManager.OnChangeUIStateEvent += UIManager_OnChangeUIStateEvent;
        UndoController.OnPressUndoEvent+= UndoController_OnPressUndoEvent;
        HintController.OnHintButtonPress += HintController_OnHintButtonPress;
    }

    void Start()
    {
        TrackDevice();
    }

    void TrackDevice()
    {
        string DeviceType = CardGameLayout.IsTablet ? "Tablet" : "Phone";

        Analytics.CustomEvent("GameLogin", new Dictionary<string, object>
        {
            { "login", true },
            { "deviceType", DeviceType},
            { "deviceModel", SystemInfo.deviceModel },
            { "deviceID", string.Empty },
            { "deviceLanguage", Application.systemLanguage.ToString() }
        });

        Analytics.CustomEvent("CheckTheme",new Dictionary<string, object>
        {
            { "Theme", Constants.Theme},
        });
    }

    void HintController_OnHintButtonPress()
    {
        HintCalls++;
    }

    void UndoController_OnPressUndoEvent(CardMove obj)
    {
        UndoCalls++;
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            // For example, resuming at 100 s and pausing at 160 s sends Time 60.
            float Duration = Time.time - StartTime;

            Analytics.CustomEvent("Game_Open", new Dictionary<string, object>
            {
                { "Time", Duration }
            });

        }
        else
        {
            StartTime = Time.time;
        }
    }

    void UIManager_OnChangeUIStateEvent(UIState newState)
    {
        // States other than GAME, GAME_WIN and GAME_LOSE send nothing.
        if (newState == UIState.GAME_WIN)
        {
            GameWin++;
            TrackNumberGameWin();
            TrackGameFinishedEvent();
        }
        else if (newState == UIState.GAME_LOSE)
        {
            GameLose++;
            TrackNumberGameLose();
            TrackGameFinishedEvent();
        }
        else if (newState == UIState.GAME)
        {
            GamePlayed++;
            // The timer is set before the start event is sent, so that event and the later finish
            // event measure from the same point.
            StartGameTime = Time.time;

            TrackNumberGamePlayed();
            TrackGameStartEvent();
        }
    }

    void TrackGameFinishedEvent()
    {
        // StartGameTime is 0 until GAME is first entered, so a finish before any game start
        // measures from app start.
        float Duration = Time.time - StartGameTime;

        Analytics.CustomEvent("GameFinish", new Dictionary<string, object>
        {
                { "gameFinish", true },
                { "Score", StatTrackingManager.PlayerScore },
                { "Moves", StatTrackingManager.PlayerMoves },
                { "GameTimer", StatTrackingManager.GameTimer },
                { "ModePlayed", GameModeManager.currentGameMode.ToString() },
                { "GameFinishedTime", Duration }
                
        });
        // These run after the finish event; each sends its count and then resets it, so the next
        // game starts from zero.
        TrackNumberHintCalls();
        TrackNumberUndoCalls();
    }

    void TrackGameStartEvent()
    {
        Analytics.CustomEvent("GameStart", new Dictionary<string, object>
            {
                { "gameStart", true },
                { "Score", StatTrackingManager.PlayerScore },
                { "Moves", StatTrackingManager.PlayerMoves },
                { "GameTimer", StatTrackingManager.GameTimer },
                { "ModePlayed", GameModeManager.currentGameMode.ToString() }
            });
    }

    void TrackNumberUndoCalls()
    {
        Analytics.CustomEvent("Undo_Calls", new Dictionary<string, object>
        {
                { "Count", UndoCalls }
        });

        // With the count reset, a game with 2 undos after one with 5 reports 2, not 7.
        UndoCalls = 0;
    }

    void TrackNumberHintCalls()
    {
        Analytics.CustomEvent("Hint_Calls", new Dictionary<string, object>
        {
                { "Count", HintCalls }
        });
        HintCalls = 0;
    }

    void TrackNumberGamePlayed()
    {
        Analytics.CustomEvent("Game_Played", new Dictionary<string, object>
        {
                { "Count", GamePlayed }
        });
    }

    void TrackNumberGameWin()
    {
        Analytics.CustomEvent("Game_Win", new Dictionary<string, object>
        {
                { "Count", GameWin }
        });
    }

    void TrackNumberGameLose()
    {
        Analytics.CustomEvent("Game_Lose", new Dictionary<string, object>
        {
                { "Count", GameLose }
        });
    }
}
