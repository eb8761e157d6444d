/// <summary>
/// Currencies, with diamonds stored as 0 and coins as 1.
/// </summary>
public enum Currency
{
	DIAMOND = 0,
	COIN	= 1,
}
