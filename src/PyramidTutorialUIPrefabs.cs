/*
 * Maps every tutorial UI state, both the pyramid steps and the CLASSIC_TUTORIAL_ sequence, to the
 * Resources prefab names TutorialUIManager shows for it. NONE, TUTORIAL_IDLE and END_TUTORIAL map
 * to null, so entering them removes all tutorial prompts and creates none, while their state
 * change still reaches OnChangeUIStateEvent listeners. A state passed to
 * TutorialUIManager.ChangeState needs a key here, because ChangeState reads the map with the
 * indexer, which throws KeyNotFoundException for a missing key.
 */
using System.Collections.Generic;

public class PyramidTutorialUIPrefabs
{    
    public static Dictionary<UIState, List<string>> m_uiPrefabs = new Dictionary<UIState, List<string>>
    {
        {
            UIState.NONE, null
        },
        {
            UIState.TUTORIAL_MATCH_CARDS, new List<string>{ "Tutorial-Match-2-Cards" }
        },
        {
            UIState.TUTORIAL_SELECT_KING, new List<string>{ "Tutorial-Select-King" }
        },
        {
            UIState.TUTORIAL_DRAW_CARD, new List<string>{ "Tutorial-Draw-Card" }
        },
        {
            UIState.TUTORIAL_FINISH_GAME, new List<string>{ "Tutorial-Finish-Game" }
        },
        {
            UIState.TUTORIAL_IDLE, null
        },
        {
            UIState.END_TUTORIAL, null
        },
        {
            UIState.CLASSIC_TUTORIAL_START, new List<string>{ "ClassicTutorial-Start" }
        },
        {
            UIState.CLASSIC_TUTORIAL_KING, new List<string>{ "ClassicTutorial-King" }
        },
        {
            UIState.CLASSIC_TUTORIAL_JACK, new List<string>{ "ClassicTutorial-Jack" }
        },
        {
            UIState.CLASSIC_TUTORIAL_7, new List<string>{ "ClassicTutorial-7" }
        },
        {
            UIState.CLASSIC_TUTORIAL_ACE, new List<string>{ "ClassicTutorial-Ace" }
        },
        {
            UIState.CLASSIC_TUTORIAL_2, new List<string>{ "ClassicTutorial-2" }
        },
        {
            UIState.CLASSIC_TUTORIAL_PLAY, new List<string>{ "ClassicTutorial-Play" }
        },
        {
            UIState.CLASSIC_TUTORIAL_DRAW, new List<string>{ "ClassicTutorial-Draw" }
        },
        {
            UIState.CLASSIC_TUTORIAL_10, new List<string>{ "ClassicTutorial-10" }
        },
        {
            UIState.CLASSIC_END_TUTORIAL, new List<string>{ "ClassicTutorial-End" }
        }
    };

}
