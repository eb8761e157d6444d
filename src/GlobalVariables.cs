/*
 * Holds game-wide settings and the player's saved progress in static members. Loading reads tuning
 * values from the "GLOBAL" parameter set and checks a saved version number. The Coins and Diamonds
 * setters write to PlayerPrefs and refresh the Statistics labels when that instance exists. The
 * hero level, hero experience and active mission level are read and written straight to
 * PlayerPrefs. The Level, LevelParameter and UpgradeLevelCycle classes are serializable data
 * records.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Level
{
    public int LevelNumber;
    public List<LevelParameter> SchemeInLevel;
}

[System.Serializable]
public class LevelParameter
{
    public string Name;
    public string LevelsGroupName;
    public float Pause;
    public EEnemy Enemy;//this is enemique parameter
}

[System.Serializable]
public class UpgradeLevelCycle
{
    public int LevelNumber;
    public int AddCyclesCount;
}


public class GlobalVariables
{
	/// <summary>
	/// Save-format version: any stored value other than 1 causes all PlayerPrefs to be wiped on
	/// load.
	/// </summary>
	static private int Version = 1;
	public static float TimeToDestroyBullet;
	public static float EnemyCoeff;
	public static Vector2 CatapultArea = Vector2.zero;
	public static int ActiveRaund = 1;
	private static int _diamonds;
	private static int _coins;
	public static bool IsPaused;
	
	/// <summary>
	/// Experience thresholds indexed from 0, so index 0 is level 1 (0) and index 9 is level 10
	/// (21000).
	/// </summary>
	static List<float> HeroLevels = new List<float>()
	{
		0,  // Lvl 1
		80,
		500,
		1500,
		3000,
		5000,
		8000,
		12000,
		16000,
		21000  // Lvl 10
	};

    public static void Loading()
    {
		var engineParams = DBManager.Instance["GLOBAL"];
		
		// The third argument is 1 for EnemyCoeff and 10 for TimeToDestroyBullet.
		engineParams.GetValue<float>("EnemyCoeff", out EnemyCoeff, 1);
		engineParams.GetValue<float>("TimeToDestroyBullet", out TimeToDestroyBullet, 10);

		// A missing or mismatched version wipes all saved data. The new version is then stored,
		// coins and diamonds are seeded from StartCoins and StartDiamonds, and the hero level is
		// set to 1, experience to 0 and the mission level to 1.
		if (!PlayerPrefs.HasKey("Version") || PlayerPrefs.GetInt("Version") != Version)
		{
			if (!PlayerPrefs.HasKey("Version") || PlayerPrefs.GetInt("Version") != Version)
			{
				Debug.Log("No Version or wrong version");
				PlayerPrefs.DeleteAll();
				PlayerPrefs.SetInt("Version", Version);
				
				engineParams.GetValue<int>("StartCoins", out _coins, 0);
				engineParams.GetValue<int>("StartDiamonds", out _diamonds, 0);
				HeroLevel = 1;
				HeroExpiriens = 0;
				ActiveMissionLevel = 1;
			}
			else
			{
				_coins = PlayerPrefs.GetInt("_Coins");
				_diamonds = PlayerPrefs.GetInt("_Diamonds");
			}
		}
		else
		{
			_coins = PlayerPrefs.GetInt("_Coins");
			_diamonds = PlayerPrefs.GetInt("_Diamonds");
		}
		
		// Values are assigned back through the properties so they are written to PlayerPrefs and
		// shown on any existing labels.
		Coins = _coins;
		Diamonds = _diamonds;
    }

    public static int Diamonds
    {
        get
        {
            return _diamonds;
        }
        set
        {
			_diamonds = value;
			// Every change is saved straight away, e.g. spending one diamond in RestoreMana is
			// stored at once.
			PlayerPrefs.SetInt("_Diamonds", _diamonds);
			
			if (Statistics.Instance != null)
                Statistics.Instance.DiamondsText.text = _diamonds.ToString();
        }
    }
    public static int Coins
    {
        get
        {
            return _coins;
        }
        set
        {
			_coins = value;
			PlayerPrefs.SetInt("_Coins", _coins);
			
			if (Statistics.Instance != null)
            	Statistics.Instance.CoinsText.text = _coins.ToString();
        }
    }



    public static float GetNeedExpForLvl(int number)
    {
        // Indices 0–9 return the table entry; any larger number falls back to index 9, so
        // GetNeedExpForLvl(12) returns 21000.
        if (HeroLevels.Count > number)
        {
            return HeroLevels[number];
        }
        else
        {
            return GetNeedExpForLvl(9);
        }
    }

    /// <summary>
    /// There is no cached value: every get and set goes to PlayerPrefs under "_HeroLevel".
    /// </summary>
    public static int HeroLevel
    {
        get
        {
            return PlayerPrefs.GetInt("_HeroLevel");
        }
        set
        {
            PlayerPrefs.SetInt("_HeroLevel", value);
        }
    }

    public static float HeroExpiriens
    {
        get
        {
            return PlayerPrefs.GetFloat("_HeroExpiriens");
        }
        set
        {
            PlayerPrefs.SetFloat("_HeroExpiriens", value);
        }
    }

    public static int ActiveMissionLevel
    {
        get
        {
            return PlayerPrefs.GetInt("_ActiveMissionLevel");
        }
        set
        {
            PlayerPrefs.SetInt("_ActiveMissionLevel", value);
        }
    }
}
