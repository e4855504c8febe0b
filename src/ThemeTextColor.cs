/*
 * Colours a text component with one of four theme colours picked by the object's m_textColor role.
 * A TextMeshProUGUI component takes precedence over a legacy Text, and if neither is present,
 * nothing changes.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public enum TextColor
{
	TextOnButton,
	TextOnDarkBackground,
	TextOnLightBackground,
	TextOnTitle
}

public class ThemeTextColor : MonoBehaviour 
{
	public TextColor m_textColor;

	public void AssignTextColor(Color onButton, Color onDarkBG, Color onLightBG, Color onTitle)
	{
		// White remains only if m_textColor holds a value outside the four roles.
		Color color = Color.white;
		
		switch(m_textColor)
		{
			case TextColor.TextOnButton:
				color = onButton;
				break;
			case TextColor.TextOnDarkBackground:
				color = onDarkBG;
				break;
			case TextColor.TextOnLightBackground:
				color = onLightBG;
				break;
			case TextColor.TextOnTitle:
				color = onTitle;
				break;
		}

		TextMeshProUGUI tmpText = GetComponent<TextMeshProUGUI>();
		if (tmpText != null)
		{
			tmpText.color = color;
		}
		else
		{
			Text legacyText = GetComponent<Text>();
			
			if(legacyText != null)
			{
				legacyText.color = color;
			}
		}
	}
}
