/*
 * Singleton that switches the game between screens behind a fade overlay. Update runs a small
 * state machine. SETUP loads the global data and shows the fade. INITIALIZING builds the first
 * screen (MAIN_SCREEN) directly. LOADING_OBJECTS starts the fade-out. WORK does nothing.
 * StartFadeTo records NextState and fades in. When that tween ends, ShowFadeComplete destroys the
 * current screen and game scene, builds the prefab for NextState and moves to LOADING_OBJECTS. The
 * fade-out then calls HideFadeComplete, which starts the battle or the WinScreen counters. Awake
 * sets up the Android plugins, and Start handles the launch ad and achievements.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindowsController:MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so other objects can use it from their own Start.
	/// </summary>
	public static WindowsController Instance;
	[SerializeField]
	private EGameState GameState;
	[SerializeField]
	private EGameState NextState;
	[SerializeField]
	private EState State;
	public GameObject GUIPanel;
    public GameObject TopGUIPanel;
	public GameObject UIRoot;
	public GameObject UIAnchor;
	public Camera GUICamera;
	public GameObject Fade;
	public TweenAlpha FadeTween;
	public GameObject ActiveScreen;
	public GameObject GameScene;

    /// <summary>
    /// Read and incremented by WinScreen to space out its ads.
    /// </summary>
    public int winLoseShows;
	
	private void Awake()
	{
		Instance = this;
        // The plugins are set up only on Android builds.
        if (Application.platform == RuntimePlatform.Android)
        {
            InitPlugins();
        }
	}
	
	
	
	
	
	private void Start()
	{
		State = EState.SETUP;
		NextState = EGameState.MAIN_SCREEN;

        FlurryAndroid.logEvent("StartGame");
        AdBuddizBinding.SetAndroidPublisherKey("YOUR_ADBUDDIZ_PUBLISHER_KEY");
        AdBuddizBinding.CacheAds();

        // Same alternation as WinScreen, but with its own persisted "adCounter" key: even values
        // use IWChartboostManager, odd values use AdBuddizBinding, and the counter goes up by one
        // after each ad.
        int isShowAd = ConfigManager.Instance.GetParameterAsInt("isShowAD", 1);
        int adCounter = ConfigManager.Instance.GetParameterAsInt("adCounter", 1);
        if (isShowAd == 1)
        {
            if (adCounter % 2 == 0)
            {
                IWChartboostManager.Instance.ShowInterstitial();
            }
            else
            {
                AdBuddizBinding.ShowAd();
            }
            ConfigManager.Instance.SetParameterAsInt("adCounter", adCounter + 1);
        }

        // Each launch adds one point to both achievements.
        IWAchivementManager.Instance.UpdateAchive("achive_player", 1);
        IWAchivementManager.Instance.UpdateAchive("achive_fanat", 1);
	}

    private void InitPlugins()
    {
        FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY", false, false, false);

        // These product ids are passed to the IAP manager as consumable items.
        string[] comsumableItems = new string[] { "iap_coins_1", 
                                                  "iap_coins_2", 
                                                  "iap_coins_3", 
                                                  "iap_diamonds_1", 
                                                  "iap_diamonds_2", 
                                                  "iap_diamonds_3" }; 

        IWIAPManager.Instance.Init(comsumableItems, "YOUR_GOOGLE_PLAY_LICENSE_KEY");


        // A completed purchase turns its remote id into a config string, which
        // ShopRealElement.PurchaseSuccess uses to grant the goods.
        IWIAPManager.Instance.OnPurchaseItem += InstanceOnOnPurchaseItem;

        IWFacebookApiManager.Instance.Init();

        IWTwitterApiManager.Instance.Init();

        IWChartboostManager.Instance.Init("YOUR_CHARTBOOST_APP_ID", "YOUR_CHARTBOOST_APP_SIGNATURE");


        PlayGameServices.setAchievementToastSettings(GPGToastPlacement.GPG_GRAVITY_BOTTOM, 50);

        // Achievement progress is only logged, and only when the player is already signed in.
        if (PlayGameServices.isSignedIn())
        {
            Debug.Log("update achive");
            List<GPGAchievementMetadata> metadataList = PlayGameServices.getAllAchievementMetadata();
            foreach (GPGAchievementMetadata metadata in metadataList)
            {
                Debug.Log(metadata.progress);
            }
        }
        

        IWAchivementManager.Instance.Init();
        // Every achievement update is forwarded to Play Games under the achievement's "gp" remote
        // id, with the same point count.
        IWAchivementManager.Instance.AchiveUpdateEvent += InstanceOnAchiveUpdateEvent;
    }

    private void InstanceOnAchiveUpdateEvent(IWAchive achive, int points)
    {
         PlayGameServices.incrementAchievement(achive.RemoteId["gp"], points);
    }

    private void InstanceOnOnPurchaseItem(string remoteid)
    {
        string intPurchase = ConfigManager.Instance.GetParameterAsString(remoteid);
        ShopRealElement.PurchaseSuccess(intPurchase);
    }


    public void HideFadeComplete()
	{
		// Runs when the fade-out tween ends. The overlay is switched off so it stops covering the
		// new screen.
		Fade.SetActiveRecursively(false);
		switch(GameState)
		{
		case EGameState.GAME:
        
			MusicController.Instance.StartBattleSound();
			Generator.Instance.RefreshEnemiesForLevel();
			Generator.Instance.StartGenerate();
			// The generator's Launch is invoked one second after the fade clears.
			Generator.Instance.Invoke("Launch", 1f);
			break;
		case EGameState.END_SCREEN:
			// The win counters start only after the win screen has become visible.
			ActiveScreen.GetComponent<WinScreen>().Set ();
			break;
		}
	}
	
	public void ShowFadeComplete()
	{
		// Time scale is reset to 1, so the next screen never starts with time stopped or slowed.
		Time.timeScale = 1f;
		if (ActiveScreen)
		{
			Destroy(ActiveScreen);
		}
		if (GameScene)
		{
			Destroy(GameScene);
		}
		// A state with no case here gets no new screen but still becomes the current GameState.
		switch(NextState)
		{
		case EGameState.GAMEOVER:
            ActiveScreen = NGUITools.AddChild(GUIPanel, (GameObject)Resources.Load("Windows/GameOverScreen", typeof(GameObject)));
            FlurryAndroid.logEvent("ShowMenu_GAMEOVERSCREEN");
            break;
		case EGameState.END_SCREEN:
			ActiveScreen = NGUITools.AddChild(GUIPanel, (GameObject)Resources.Load("Windows/WinScreen", typeof(GameObject)));
            FlurryAndroid.logEvent("ShowMenu_WINSCREEN");
            break;
		case EGameState.GAME:
			ActiveScreen = NGUITools.AddChild(GUIPanel, (GameObject)Resources.Load("Windows/InGameGUI", typeof(GameObject)));
			// The game scene is instantiated at the origin, outside the GUI panel, and is
			// destroyed on the next transition.
			GameScene = (GameObject)GameObject.Instantiate(Resources.Load("Windows/GameScene", typeof(GameObject)), Vector3.zero, Quaternion.identity);
            FlurryAndroid.logEvent("OnPlayGame");
			break;
		case EGameState.SKILLS:
			MusicController.Instance.StartMenuSound();
			ActiveScreen = NGUITools.AddChild(GUIPanel, (GameObject)Resources.Load("Windows/SkillsScreen", typeof(GameObject)));
            FlurryAndroid.logEvent("ShowMenu_SKILLS");
			break;
		case EGameState.MAIN_SCREEN:
			MusicController.Instance.StartMenuSound();
			ActiveScreen = NGUITools.AddChild(GUIPanel, (GameObject)Resources.Load("Windows/MainScreen", typeof(GameObject)));
			break;
		case EGameState.FORTUNE_WHEEL:
			MusicController.Instance.StartMenuSound();
			ActiveScreen = NGUITools.AddChild(GUIPanel, (GameObject)Resources.Load("Windows/FortuneWheel", typeof(GameObject)));
            FlurryAndroid.logEvent("ShowMenu_FORTUNE_WHEEL");
        	break;
		case EGameState.SHOP:
			MusicController.Instance.StartMenuSound();
			ActiveScreen = NGUITools.AddChild(GUIPanel, (GameObject)Resources.Load("Windows/Shop", typeof(GameObject)));
			FlurryAndroid.logEvent("ShowMenu_SHOP");
			break;
		}
		// GameState changes only here, after the new screen exists. Until then StartFadeTo still
		// sees the previous screen.
		GameState = NextState;
		State = EState.LOADING_OBJECTS;
	}
	
	private void Update()
	{
        // Escape, which is the Android back button, opens the more-apps page on every press.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            IWChartboostManager.Instance.ShowMoreApps();
        }

		switch(State)
		{
		case EState.SETUP:
			// This runs on the first frame only, since the state moves on to INITIALIZING.
			GlobalVariables.Loading();
			Fade.SetActiveRecursively(true);
			State = EState.INITIALIZING;
			break;
		case EState.INITIALIZING:
			// The first screen is built without a fade-in. ShowFadeComplete switches to
			// LOADING_OBJECTS, so this case runs once.
			ShowFadeComplete();
			break;
		case EState.WORK:
			break;
		case EState.LOADING_OBJECTS:
			// Fades the overlay to transparent over 0.5 s, then calls HideFadeComplete on this
			// object.
			FadeTween = TweenAlpha.Begin(Fade, 0.5f, 0f);
			FadeTween.eventReceiver = gameObject;
			FadeTween.callWhenFinished = "HideFadeComplete";
			State = EState.WORK;
			break;
		}
	}
	
	public void ShowGameOverScreen()
	{
		StartFadeTo(EGameState.GAMEOVER);
	}
	
	public void StartFadeTo(EGameState _state)
	{
		NextState = _state;
		Fade.SetActiveRecursively(true);
		FadeTween = TweenAlpha.Begin(Fade, 0.5f, 1f);
		FadeTween.eventReceiver = gameObject;
		FadeTween.callWhenFinished = "ShowFadeComplete";
		// Music fades when entering gameplay or when leaving the end screen. GameState here is
		// still the screen being left.
		if (_state == EGameState.GAME || GameState == EGameState.END_SCREEN)
		{
			MusicController.Instance.FaddingSound();
		}
	}

	public void ShowPause()
	{
		// The pause screen is added beside ActiveScreen and is not tracked by it.
		NGUITools.AddChild(GUIPanel, (GameObject)Resources.Load("Windows/PauseScreen", typeof(GameObject)));
		FlurryAndroid.logEvent("ShowMenu_PAUSE");
	}

    public void OnApplicationQuit()
    {
        // Flushes PlayerPrefs to storage when the application quits.
        PlayerPrefs.Save();
    }
}
