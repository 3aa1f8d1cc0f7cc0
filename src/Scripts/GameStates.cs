/// <summary>
/// Lists the game's three states: in play, menu and loading.
/// </summary>
public enum GameStates
{
	Game = 0,
	Menu = 1,
	Loading = 2
}
