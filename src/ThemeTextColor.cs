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
		// Stays white if the enum holds a value none of the cases match.
		Color m_Color = Color.white;
		
		switch(m_textColor)
		{
			case TextColor.TextOnButton:
				m_Color = onButton;
				break;
			case TextColor.TextOnDarkBackground:
				m_Color = onDarkBG;
				break;
			case TextColor.TextOnLightBackground:
				m_Color = onLightBG;
				break;
			case TextColor.TextOnTitle:
				m_Color = onTitle;
				break;
		}

		// A TextMeshPro component takes precedence; the legacy Text is only coloured when none is
		// present, and with neither the call does nothing.
		TextMeshProUGUI m_text = GetComponent<TextMeshProUGUI>();
		if (m_text != null)
		{
			m_text.color = m_Color;
		}
		else
		{
			Text m_text_U = GetComponent<Text>();
			
			if(m_text_U != null)
			{
				m_text_U.color = m_Color;
			}
		}
	}
}
