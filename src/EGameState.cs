/// <summary>
/// Top-level game screens or phases, with NONE as the zero default.
/// </summary>
public enum EGameState
{
	NONE 		= 0,
	INTRO		= 1,
	MAIN_SCREEN	= 2,
	SKILLS		= 3,
	GAME		= 4,
	END_SCREEN	= 5,
	FORTUNE_WHEEL = 6,
	SHOP = 7,
	GAMEOVER = 8
}
