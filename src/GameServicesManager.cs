/// <summary>
/// Game services state: the draw option chosen for the boards.
/// </summary>
public static class GameServicesManager {
	public static int DrawCardsOption = 1;
}
