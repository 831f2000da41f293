/// <summary>
/// Internal enum of three client game states: active, winner, loser.
/// </summary>
internal enum EClientGameState
{
	k_EClientGameActive,
	k_EClientGameWinner,
	k_EClientGameLoser
}
