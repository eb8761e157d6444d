/*
 * Main menu window: Start fills the mission-level input, the experience slider and text, and the
 * localized player level label; its buttons start play, open the shop or add currency.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainScreen : BasicWindow 
{
    public UIInput LevelNumber;
    public UISlider LevelProgressSlider;
    public UILabel LevelProgressText;

    public UILabel PlayerLevel;

    public void Start()
    {
        LevelNumber.text = GlobalVariables.ActiveMissionLevel.ToString();
        LevelProgressSlider.sliderValue = GlobalVariables.HeroExpiriens / GlobalVariables.GetNeedExpForLvl(GlobalVariables.HeroLevel);
        LevelProgressText.text = GlobalVariables.HeroExpiriens + "/" + GlobalVariables.GetNeedExpForLvl(GlobalVariables.HeroLevel);

        PlayerLevel.text = Locale.LocalizationDB.Instance.GetStringByKey("levelLabel") + " " + GlobalVariables.HeroLevel;
    }

    /// <summary>
    /// Authenticates with Play Game Services and, if signed in, looks up each reported achievement
    /// locally and logs its progress.
    /// </summary>
    private void LoginGPGS()
    {
        PlayGameServices.authenticate();
        if (PlayGameServices.isSignedIn())
        {
            Debug.Log("update achive");
            List<GPGAchievementMetadata> achs = PlayGameServices.getAllAchievementMetadata();
            foreach(GPGAchievementMetadata m in achs)
            {
                IWAchive ac = IWAchivementManager.Instance.GetAchiveByID(m.achievementId);
                Debug.Log(m.progress);
            }
        }
    }
	
	public void MoreMoney()
	{
		// Adds 1000 coins and 100 diamonds with no cost or check.
		GlobalVariables.Coins += 1000;
		GlobalVariables.Diamonds += 100;
	}

    public void Single()
    {
        // Parses the typed level with NgConvert.ToInt, passing 1 as the second argument; level 1
        // goes straight to the game, and any other goes to the skills screen first.
        int value = NgConvert.ToInt(LevelNumber.text,1);
        
        if(value == 1)
        {
            LevelStatistics.ActiveLevel = value;
            WindowsController.Instance.StartFadeTo(EGameState.GAME);
        }
        else
        {
            LevelStatistics.ActiveLevel = value;
            WindowsController.Instance.StartFadeTo(EGameState.SKILLS);
        }
    }

	public void ToShop()
	{
		WindowsController.Instance.StartFadeTo(EGameState.SHOP);
	}
}
