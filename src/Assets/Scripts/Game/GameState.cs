/// <summary>
/// State of the game a view belongs to (cGame.LoadRespectiveGameState, cViewStack.CreateView)
/// </summary>
public enum GameState
{
	/// <summary>
	/// GamePlay is the zero value, so default(GameState) is GamePlay.
	/// </summary>
	GamePlay,
	Map,
	HUD,
	Story
}
