/// <summary>
/// Values shared by the game's scripts across scenes.
/// </summary>
public static class GameConstant {

	public static int counter;
}
