public enum GameStates
	: int
{
	Game = 0,
	Menu = 1,
	Loading = 2
}
