/*
 * Static per-level counters. Reset clears kills, coins, diamonds and experience but leaves Life
 * and ActiveLevel unchanged.
 */
using UnityEngine;

public class LevelStatistics
{
    public static int Kills;
    public static float Life;
    public static int ActiveLevel;
    public static int Coins;
    public static int Diamonds;
    public static int Expiriens;

	public static void Reset()
	{
		Kills = 0;
		Coins = 0;
		Diamonds = 0;
		Expiriens = 0;
	}
}
