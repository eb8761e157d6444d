/*
 * Victory screen shown after a level. Start may show an ad, advances LevelStatistics.ActiveLevel,
 * zeroes the displayed counters, fills the labels from the hero's current level and experience,
 * fades in the win sound and awards achievements. Set, called by WindowsController once the
 * fade-out ends, starts four coroutines. They count kills, coins, diamonds and experience up from
 * zero to the level totals. The experience counter also feeds GlobalVariables.HeroExpiriens step
 * by step, levelling the hero through UpdateExpBar. FastCount, triggered by a tap or by Close,
 * stops the counters that are still running and jumps them to their totals.
 */
using UnityEngine;
using System.Collections;

public class WinScreen:BasicWindow
{
	public UILabel LevelText;
	public UILabel KillsText;
	public UILabel ExpiriensText;
	public UILabel LifeText;
	public UILabel LevelProgressText;
	public UISlider LevelProgressSlider;
	public UILabel CoinsText;
	public UILabel DiamondsText;
	/// <summary>
	/// Target length of each count-up. The step delay is MaxTime divided by the total, so 20 kills
	/// with MaxTime 1 wait 0.05 s per step, plus frame time.
	/// </summary>
	public float MaxTime = 1f;
	
	/// <summary>
	/// The public ints below hold the values currently displayed. The coroutines and FastCount both
	/// read and write them, and they are compared against the LevelStatistics totals.
	/// </summary>
	public int Level;
	public int Kills;
	public int Expiriens;
	public int Life;

	public int StartProgress;
	public int Coins;
	public int Diamonds;

    public AudioClip winSound;

	public void Start()
	{
        // An ad is shown only when "isShowAD" is 1 and winLoseShows is a multiple of five (0, 5,
        // 10…) before this screen adds to it. The persisted "adCounterWin" then alternates
        // providers: even values use IWChartboostManager, odd values use AdBuddizBinding. It
        // defaults to 1, so AdBuddizBinding goes first.
        int isShowAd = ConfigManager.Instance.GetParameterAsInt("isShowAD", 1);
        int adCounter = ConfigManager.Instance.GetParameterAsInt("adCounterWin", 1);
        if (isShowAd == 1)
        {
            if (WindowsController.Instance.winLoseShows % 5 == 0)
            {
                if (adCounter % 2 == 0)
                {
                    IWChartboostManager.Instance.ShowInterstitial();
                }
                else
                {
                    AdBuddizBinding.ShowAd();
                }

                ConfigManager.Instance.SetParameterAsInt("adCounterWin", adCounter + 1);
            }
            
        }
        WindowsController.Instance.winLoseShows++;
        TutorialManager.Instance.ShowTutorial("Tutorial_7");

		// The next level is selected as soon as this screen starts, whether or not the player
		// taps.
		LevelStatistics.ActiveLevel++;
		// Zeroed so that the coroutines count up from zero and FastCount can tell how much
		// remains.
		Expiriens = 0;
		Kills = 0;
		Level = GlobalVariables.HeroLevel;
		StartProgress = 0;
		LevelText.text = GlobalVariables.HeroLevel.ToString();
		ExpiriensText.text = "0";
        LevelProgressText.text = GlobalVariables.HeroExpiriens + "/" + GlobalVariables.GetNeedExpForLvl(GlobalVariables.HeroLevel);
		CoinsText.text = "0";
		DiamondsText.text = "0";
        LevelProgressSlider.sliderValue = GlobalVariables.HeroExpiriens / GlobalVariables.GetNeedExpForLvl(GlobalVariables.HeroLevel);
		KillsText.text = Kills.ToString();
		// Life is a fraction. 0.85 is shown as "85%".
		LifeText.text = (LevelStatistics.Life * 100).ToString("F0") + "%";

        audio.clip = winSound;
        audio.Play();
        // Volume is set to zero right after Play, then iTween raises it to 1 over half a second.
        audio.volume = 0f;
        iTween.AudioTo(gameObject, iTween.Hash("volume", 1f, "time", 0.5f));

        MusicController.Instance.FaddingSound();


        // The threshold just under 1 still counts full life if float rounding leaves it a little
        // below 1.
        if (LevelStatistics.Life >= 0.9999f)
        {
            IWAchivementManager.Instance.UpdateAchive("achive_defender", 1);
        }

        // Level was captured before this win's experience is added, so level-ups from this screen
        // do not count toward the check here.
        if (Level >= 75)
        {
            IWAchivementManager.Instance.UpdateAchive("achive_researcher", 1);
        }
	}

	
	void Update()
	{
		// Any left click or tap skips the count-up to the final values.
		if (Input.GetMouseButtonDown(0))
		{
            TutorialManager.Instance.CompleteTutorial("Tutorial_7");
			FastCount();
		}
	}

	private void PostFacebook()
	{
        IWFacebookApiManager.Instance.PostMessageWithDialog("https://page.example/game", 
                                                             Locale.LocalizationDB.Instance.GetStringByKey("messagePostSocial"), 
                                                            delegate (bool b, string s)
        {
            Debug.Log("post state: " + b);
        });
	}

	private void PostTwitter()
	{
        IWTwitterApiManager.Instance.PostUpdate(Locale.LocalizationDB.Instance.GetStringByKey("messagePostSocial"),
                                                            delegate(bool b)
       {
           Debug.Log("post state: " + b);
       });
	}
	
	/// <summary>
	/// Start runs first, on the frame after this screen is built, and zeroes the fields. Set is
	/// called later, when the 0.5 s fade-out finishes, so the counts start from zero.
	/// </summary>
	public void Set()
	{
		StartCoroutine("KillsCount");
		StartCoroutine("CoinsCount");
		StartCoroutine("DiamondsCount");
		StartCoroutine("ExpiriensCount");
	}
	
	/// <summary>
	/// Finishing the counts first means the remaining experience is added before the transition to
	/// the skills screen.
	/// </summary>
	public override void Close()
	{
        FastCount();
		WindowsController.Instance.StartFadeTo(EGameState.SKILLS);
	}
	
	private void FastCount()
	{
		// Each branch runs only for a counter that has not reached its total, so finished counters
		// are left alone. Coins and diamonds only update their labels here, because CoinsCount and
		// DiamondsCount already add the whole reward to the totals.
		if (Coins != LevelStatistics.Coins)
		{
			StopCoroutine("CoinsCount");
			Coins = LevelStatistics.Coins;
			CoinsText.text = Coins.ToString();
		}
		if (Kills != LevelStatistics.Kills)
		{
			StopCoroutine("KillsCount");
			Kills = LevelStatistics.Kills;
			KillsText.text = Kills.ToString();
		}
		if (Diamonds != LevelStatistics.Diamonds)
		{
			StopCoroutine("DiamondsCount");
			Diamonds = LevelStatistics.Diamonds;
			DiamondsText.text = Diamonds.ToString();
		}
		if (Expiriens != LevelStatistics.Expiriens)
		{
			StopCoroutine("ExpiriensCount");
            // Only the experience not yet added is credited. With a total of 50 and 30 already
            // counted, 20 is added.
            GlobalVariables.HeroExpiriens += (LevelStatistics.Expiriens - Expiriens);
            Expiriens = LevelStatistics.Expiriens;
            UpdateExpBar();
            ExpiriensText.text = Expiriens.ToString();
		}
	}
	
	private IEnumerator KillsCount()
	{
		// Nothing to count when the total is zero or FastCount has already reached it.
		if (LevelStatistics.Kills <= Kills)
			yield break;
		float _tick = MaxTime/LevelStatistics.Kills;
		do
		{
			Kills ++;
			KillsText.text = Kills.ToString();
			yield return new WaitForSeconds(_tick);
		}
		while (Kills < LevelStatistics.Kills);
	}
	private IEnumerator CoinsCount()
	{
		float _tick = MaxTime/LevelStatistics.Coins;
		// The whole coin reward is credited at once, before the early exit. If a tap has already
		// run FastCount before Set, the wallet still gets the coins exactly once.
		GlobalVariables.Coins += LevelStatistics.Coins;
		if (LevelStatistics.Coins <= Coins)
			yield break;
		do
		{
			Coins ++;
			CoinsText.text = Coins.ToString();
			yield return new WaitForSeconds(_tick);
		}
		while (Coins < LevelStatistics.Coins);
	}
	private IEnumerator DiamondsCount()
	{
		float _tick = MaxTime/LevelStatistics.Diamonds;
		// Diamonds are credited the same way as coins: the whole amount at once, whatever the
		// display does.
		GlobalVariables.Diamonds += LevelStatistics.Diamonds;
		if (LevelStatistics.Diamonds <= Diamonds)
			yield break;
		do
		{
			Diamonds ++;
			DiamondsText.text = Diamonds.ToString();
			yield return new WaitForSeconds(_tick);
		}
		while (Diamonds < LevelStatistics.Diamonds);
	}
	private IEnumerator ExpiriensCount()
	{
		if (LevelStatistics.Expiriens <= Expiriens)
			yield break;
		float _tick = MaxTime/LevelStatistics.Expiriens;
		
		do
		{
			Expiriens ++;
            // Experience goes to the hero one point per step, and UpdateExpBar runs each time, so
            // a gain that spans several levels rolls over level by level.
            GlobalVariables.HeroExpiriens ++;
			ExpiriensText.text = Expiriens.ToString();
			UpdateExpBar();
			yield return new WaitForSeconds(_tick);
		}
		while (Expiriens < LevelStatistics.Expiriens);
	}

    /// <summary>
    /// When experience reaches the amount needed for the current level, that amount is subtracted
    /// and the level goes up. With 100 needed and 100 held, experience becomes 0, the level rises
    /// by one, and the "LevelUp" animation plays. The label then shows "experience/needed" for the
    /// new level.
    /// </summary>
    private void UpdateExpBar()
    {
        if (GlobalVariables.HeroExpiriens >= GlobalVariables.GetNeedExpForLvl(GlobalVariables.HeroLevel))
        {
            GlobalVariables.HeroExpiriens -= GlobalVariables.GetNeedExpForLvl(GlobalVariables.HeroLevel);
            GlobalVariables.HeroLevel++;
            LevelText.text = GlobalVariables.HeroLevel.ToString();
            animation.Play("LevelUp");
        }

        LevelProgressText.text = GlobalVariables.HeroExpiriens + "/" + GlobalVariables.GetNeedExpForLvl(GlobalVariables.HeroLevel);
        LevelProgressSlider.sliderValue = GlobalVariables.HeroExpiriens / GlobalVariables.GetNeedExpForLvl(GlobalVariables.HeroLevel);
    }
}
