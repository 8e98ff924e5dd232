public class Constant
{
	// Compared with GameManager.modeGame
	public enum GameMode
	{
		PRACTICE = 1,	// the tournament (endless) mode
	}
}
