using System;

/// <summary>
/// Fixed values of the app. The remote settings address comes from the XP_OUT_URL setting.
/// </summary>
public static class Constants {
	public const string AppTitle = "Solitaire";
	public const string CURRENT_VERSION = "1.0.0";
	public const string Theme = "Classic";
	public const string storeURL = "market://details?id=solitaire";
	public const string FaceBook_NativeAD_ID = "native_ad_placement";

	/// <summary>Long-to-short screen ratio range of a 4:3 tablet.</summary>
	public const float aspect43_min = 1.3f;
	public const float aspect43_max = 1.4f;

	public static readonly string XP_OUT_URL =
		Environment.GetEnvironmentVariable ("XP_OUT_URL") ?? "http://127.0.0.1:8765/settings.json";

	/// <summary>Reminder texts used until the server sends its own.</summary>
	public static readonly string[] messages = {
		"Your cards are waiting. Come back for a game of Solitaire!",
		"A new deal is ready for you.",
		"Take a break with a quick game of Solitaire."
	};
}
