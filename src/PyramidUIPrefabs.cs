/*
 * Maps each main UI state to the Resources prefab names UIManager keeps on screen in that state.
 * Elements listed in both the old and the new state survive a change untouched, so going from
 * LOADING to HOME keeps the same DarkBackground and only adds Panel-Home Screen. NONE lists
 * DarkBackground, but ChangeState never adds elements for NONE, so entering NONE keeps an existing
 * DarkBackground and creates none. New names are instantiated in list order, each becoming the
 * canvas's last child.
 */
using UnityEngine;
using System.Collections.Generic;


public class PyramidUIPrefabs {
	public static Dictionary<UIState, List<string>> m_uiPrefabs =
		new Dictionary<UIState, List<string>>
	{
		{
			UIState.NONE, new List<string>{ "DarkBackground" }
		},
		{
			UIState.LOADING, new List<string>{ "DarkBackground","LoadingImage" }
		},
		{
			UIState.HOME, new List<string>{ "DarkBackground","Panel-Home Screen" }
		},
		{
			UIState.SHOW_AD_BEFORE_GAME_SCREEN,new List<string>{"Panel-Game Screen"}
		},
		{
			UIState.GAME, new List<string>{ "Panel-Game Screen","RewardedVideoPanel","RewardedVideoNotReadyPanel" }
		},
		{
			UIState.GAME_SETTINGS,new List<string>{"Panel-Game Screen" ,"DarkBackground"}
		},
		{
			UIState.GAME_WIN, new List<string>{ "Panel-Game Win" }
		},
		{
			UIState.GAME_LOSE,new List<string>{ "Panel-Game Lose" }
		},
		{
			UIState.GAME_INFO, new List<string>{ "Panel-Home Screen" ,"LoadingImage", "Panel-Info" }
		},
		{
			UIState.HOME_OVERLAY, new List<string>{ "Panel-Game Screen" ,"DarkBackground", "Panel-Home Menu Overlay" }
		},
		{
			UIState.BEST_SCORE, new List<string>{ "DarkBackground", "Panel-Achievements" }
		},
		{
			UIState.LEADERBOARD, new List<string>{  "DarkBackground","Panel-LeaderBoards" }
		},
		{
			UIState.GAME_RATING, new List<string>{ "AppRatingPanel" }
		},
		{
			UIState.GAME_TUTORIAL,new List<string>{ "Panel-Game Screen Tutorial" }
		},
		{
		    UIState.GAME_WIN_TUTORIAL, new List<string>{ "Panel-Game Win Tutorial" }
		},
		{
			UIState.TUTORIAL_PROMPT, new List<string>{ "DarkBackground","Panel-Home Screen Tutorial" }
		},
		{
			UIState.DRAW_CARD_OPTIONS, new List<string>{ "DarkBackground","DrawCardOptions" }
		},
		{
			UIState.DRAW_CARD_OPTIONS_LEADERBOARD, new List<string>{ "DarkBackground","DrawCardOptionsLeaderBoard" }
		}
	};
}
