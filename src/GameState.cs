/// <summary>
/// The phases of a level around its waves, ending in GameOver.
/// </summary>
public enum GameState
{
	WaitingForWaveStart,
	DoingWave,
	BetweenWaves,
	GameOver
}
