/*
 * Maps settings UI states to Resources prefab names for SettingUIManager; NONE maps to null, so
 * entering it removes every settings element.
 */
using UnityEngine;
using System.Collections.Generic;


public class PyramidSettingUIPrefabs {

	public static Dictionary<UIState, List<string>> m_uiPrefabs =
		new Dictionary<UIState, List<string>>
	{
		{
			UIState.NONE, null
		},
		{
			UIState.SETTINGS, new List<string>{ "Panel-Settings","RestorePurchaseConfirmationUI" }
		}
	};


}
