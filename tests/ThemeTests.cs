/*
 * Checks ThemeTextColor.AssignTextColor on objects made in this process. It is called with four
 * colours that differ in every channel, then the test reads which colour each text component got:
 * a legacy Text alone, or a Text and a TextMeshProUGUI on the same object.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Xunit;

/// <summary>Job 24: the colour for its kind lands on its text, TextMesh Pro first.</summary>
[Collection("In-process engine")]
public class ThemeTests
{
	/// <summary>
	/// Each colour has a distinct r, g, b triple, so the asserted triple tells which kind was
	/// applied: for example (0, 0, 1) can only be Light.
	/// </summary>
	static readonly Color Button = new Color(1, 0, 0, 1), Dark = new Color(0, 1, 0, 1), Light = new Color(0, 0, 1, 1), Title = new Color(0.5f, 0.5f, 0.5f, 1);

	[Fact]
	public void EachKindGetsItsColourOnItsText()
	{
		var legacy = new GameObject("Legacy");
		var text = legacy.AddComponent<Text>();
		var theme = legacy.AddComponent<ThemeTextColor>();
		theme.m_textColor = TextColor.TextOnLightBackground;
		theme.AssignTextColor(Button, Dark, Light, Title);
		Assert.Equal((0f, 0f, 1f), (text.color.r, text.color.g, text.color.b));

		var both = new GameObject("Both");
		var plain = both.AddComponent<Text>();
		var pro = both.AddComponent<TextMeshProUGUI>();
		// m_textColor is left at its default here, which gives the TextMesh Pro text the Button
		// colour (1, 0, 0), while the legacy Text on the same object stays white.
		both.AddComponent<ThemeTextColor>().AssignTextColor(Button, Dark, Light, Title);
		Assert.Equal((1f, 0f, 0f), (pro.color.r, pro.color.g, pro.color.b));
		Assert.Equal((1f, 1f, 1f), (plain.color.r, plain.color.g, plain.color.b));
	}
}
