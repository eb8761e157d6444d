/*
 * Drives the menus through the console player. New starts a game on the test's own directory and
 * waits 2 seconds, Run feeds command lines and returns the screen listing, and Restart quits and
 * starts again on the same directory so saved data is read back. xUnit builds a new instance for
 * every test, so each test gets its own directory. The tests check both the listed screen text and
 * the game's static state: purchases, upgrades, tutorials, fortune rolls, clothes, localisation,
 * saved progress and reactions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Upgrades;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// One directory per test instance. Restart reuses it, so whatever the game saved there is
	/// loaded again.
	/// </summary>
	string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

	/// <summary>
	/// The output of each line is thrown away; only the screen listing after the last line is
	/// returned.
	/// </summary>
	static string Run(params string[] lines)
	{
		foreach (string line in lines) ConsolePlayer.Do(line);
		return ConsolePlayer.Do("screen");
	}

	string New(params string[] lines)
	{
		ConsolePlayer.Start(dir);
		// The 2-second wait lets the main menu come up before the given lines run.
		return Run(new[] { "wait 2" }.Concat(lines).ToArray());
	}

	string Restart(params string[] lines)
	{
		ConsolePlayer.Quit();
		return New(lines);
	}

	static UpgradeItem Item(UpgradeKey key) { return UpgradesStorage.Instance.GetItem(key); }
	static IWAchive Achive(string id) { return IWAchivementManager.Instance.GetAchiveByID(id); }

	[Fact]
	public void StartShowsMissionLevelAndProgressAndCountsTheStart()
	{
		string s = New();
		Assert.Contains("LevelNumber: input \"1\"", s);
		Assert.Contains("PlayerLevel: \"Level 1\"", s);
		Assert.Contains("ProgressText: \"0/80\"", s);
		Assert.Contains("Coins: \"500\"", s);
		Assert.True(Achive("achive_player").IsAchived);
		Assert.Equal(1, Achive("achive_fanat").CurrentPoints);
		Assert.Contains(PlayGameServices.getAllAchievementMetadata(), m => m.achievementId == "gp_achive_player");
		Restart();
		// The second start, on the same directory, raises the stored start counter from 1 to 2.
		Assert.Equal(2, ConfigManager.Instance.GetParameterAsInt("adCounter", 1));
	}

	[Fact]
	public void MainMenuBonusSignInAchievementsAndPlay()
	{
		New("click Bonus");
		List<string> log = new List<string>();
		Host.LogSink = log.Add;
		string s = Run("click SignIn");
		// The bonus adds 1000 coins and 100 diamonds to the starting 500 and 10.
		Assert.Equal(1500, GlobalVariables.Coins);
		Assert.Equal(110, GlobalVariables.Diamonds);
		Assert.Contains("update achive", log);   // signed in, the game reads the achievements' progress
		// The achievements list shows one trophy sprite per achievement: 20 in all.
		Assert.Equal(20, s.Split('\n').Count(l => l.StartsWith("Kubok: sprite kubok_")));
		s = Run("click AchievementSlot(Clone)");
		Assert.Contains("AchiveName: \"Fan\"", s);
		Assert.Contains("AchiveProgress: \"10%\"", s);
		s = Run("click GooglePlay", "click CloseAchievement");
		Assert.DoesNotContain("AchiveName", s);
		s = Run("type LevelNumber 3", "click Play", "wait 2");
		Assert.Contains("HeroPage: (click)", s);
		// Typing 3 and pressing Play sets the active level to 3 and opens the skills screen, which
		// has the hero page.
		Assert.Equal(3, LevelStatistics.ActiveLevel);
		s = Run("click Menu", "wait 2", "click Shop", "wait 2");
		Assert.Contains("ClothesTab: [x] (click)", s);
		Run("click Back", "wait 2", "click Play", "wait 2");
		Assert.NotNull(WindowsController.Instance.GameScene);
	}

	[Fact]
	public void SkillsScreenUnlocksUpgradesActivatesAndAsksForMoney()
	{
		string s = New("click Bonus", "type LevelNumber 2", "click Play", "wait 2");
		Assert.Contains("Tutorial_1(Clone): \"Open the hero page.\"", s);
		Assert.Contains("FireballLevel: \"1\"", s);
		s = Run("click HeroPage");
		Assert.Contains("Tutorial_2(Clone):", s);
		Assert.Contains("FireArrowLock: sprite lock", s);
		s = Run("click FireArrow");
		Assert.Contains("SkillName: \"Fire arrow\"", s);
		Assert.Contains("SkillPrice: \"5\"", s);
		Assert.Contains("SkillCurrency: sprite Brilliant", s);
		Assert.DoesNotContain("Activate:", s);
		Assert.Contains("Tutorial_3(Clone):", s);
		s = Run("click Unlock", "click Upgrade");
		// 110 diamonds after the bonus, less 15 for the unlock and the upgrade together.
		Assert.Equal(95, GlobalVariables.Diamonds);
		Assert.Contains("FireArrowLevel: \"2\"", s);
		Assert.Contains("FireArrowSelected: sprite selected", s);
		s = Run("click CloseSkill", "click IceArrow");
		Assert.Contains("Tutorial_4(Clone):", s);
		Assert.Contains("BranchName: \"Ice arrow\"", s);
		s = Run("click CloseLockBranch", "click AccurateHit");
		// Accurate hit needs player level 2 and level 2 of the skill before it.
		Assert.Contains("NeedPlayerLevel: \"2\"", s);
		Assert.Contains("Root1Level: \"2\"", s);
		// Unlocking Burner moves the selection to it. Activate on Fire arrow below moves it back,
		// so only one of the two is selected at a time.
		s = Run("click CloseLockInfo", "click Burner", "click Unlock", "click CloseSkill", "click FireArrow");
		Assert.Contains("BurnerSelected:", s);
		Assert.DoesNotContain("FireArrowSelected:", s);
		s = Run("click Activate", "click CloseSkill");
		Assert.Contains("FireArrowSelected:", s);
		Assert.DoesNotContain("BurnerSelected:", s);
		s = Run("click FortPage", "click Wall", "click Unlock");
		// The wall unlock costs coins: 1500 − 100 = 1400.
		Assert.Equal(1400, GlobalVariables.Coins);
		Assert.Contains("WallLevel: \"1\"", s);
		Assert.Contains("SkillCurrency: sprite Money", s);
		// With only 100 coins the fireball upgrade cannot be paid, which brings up the shop offer.
		GlobalVariables.Coins = 100;
		s = Run("click CloseSkill", "click MagicPage", "click Fireball", "click Upgrade");
		Assert.Contains("Message: \"Not enough coins. Go to the shop?\"", s);
		s = Run("click No");
		Assert.DoesNotContain("Message:", s);
		// Yes leaves for the shop, whose clothes tab then shows.
		s = Run("click Upgrade", "click Yes", "wait 2");
		Assert.Contains("ClothesTab:", s);
		s = Run("click Back", "wait 2", "type LevelNumber 2", "click Play", "wait 2", "click Fortune", "wait 2");
		Assert.Contains("Roll: \"Free roll\"", s);
		s = Run("click Back", "wait 2", "click Menu", "wait 2");
		Assert.Contains("LevelNumber:", s);
		Run("type LevelNumber 2", "click Play", "wait 2", "click Battle", "wait 2");
		Assert.True(TutorialManager.Instance.CheckTutorialState("Tutorial_4"));
		Assert.NotNull(WindowsController.Instance.GameScene);
	}

	[Fact]
	public void FortuneWheelRollsFreeThenForDiamonds()
	{
		New("type LevelNumber 2", "click Play", "wait 2", "click Fortune", "wait 2");
		// Adds up every kind of prize, so whichever one the wheel gives raises the sum.
		int before = GlobalVariables.Coins + GlobalVariables.Diamonds + (int)GlobalVariables.HeroExpiriens + GlobalVariables.HeroLevel;
		string s = Run("click Roll", "wait 4");
		Assert.True(GlobalVariables.Coins + GlobalVariables.Diamonds + (int)GlobalVariables.HeroExpiriens + GlobalVariables.HeroLevel > before);
		Assert.Contains("PrizeText:", s);
		// After the free roll, the next roll costs 2 diamonds.
		Assert.Contains("Roll: \"Roll for 2 diamonds\"", s);
		int diamonds = GlobalVariables.Diamonds;
		Run("click Roll");
		Assert.Equal(diamonds - 2, GlobalVariables.Diamonds);
		Run("wait 4");
		// One diamond is less than the roll's price of 2.
		GlobalVariables.Diamonds = 1;
		s = Run("click Roll");
		Assert.Contains("Message: \"Not enough diamonds. Go to the shop?\"", s);
		s = Run("click No", "click Back", "wait 2");
		Assert.Contains("HeroPage:", s);
	}

	[Fact]
	public void FortuneFreeRollOnlyTwoHoursAfterTheLastFree()
	{
		New();
		foreach (int hours in new[] { 1, 3 })
		{
			// The last free roll is dated 1 hour ago and then 3 hours ago: the first gives a paid
			// roll, the second a free one.
			PlayerPrefs.SetString("FortuneDate", DateTime.Now.AddHours(-hours).ToString());
			string s = Run("type LevelNumber 2", "click Play", "wait 2", "click Fortune", "wait 2");
			Assert.Contains(hours < 2 ? "Roll: \"Roll for 2 diamonds\"" : "Roll: \"Free roll\"", s);
			Run("click Back", "wait 2", "click Menu", "wait 2");
		}
	}

	[Fact]
	public void ShopBuysUsesClothesAndRealPacksStayUnpaid()
	{
		// Next moves to an item priced at 500 coins, which is every coin of a new game.
		string s = New("click Shop", "wait 2", "click Next");
		Assert.Contains("Price: \"500\"", s);
		Assert.Contains("Currency: sprite Money", s);
		s = Run("click Buy");
		Assert.Equal(0, GlobalVariables.Coins);
		Assert.Contains("Use: (click)", s);
		s = Run("click Use");
		Assert.Contains("Hero_hat_red: sprite hat_red", s);
		Assert.DoesNotContain("Hero_hat_default:", s);
		s = Run("click Next", "click Buy");
		Assert.Contains("Message: \"Not enough coins. Go to the shop?\"", s);
		s = Run("click No", "click RealTab");
		Assert.Contains("PackCoins1Price: \"$1.99\"", s);
		Assert.Contains("PackDiamonds3Amount: \"360\"", s);
		// Purchases fail unless IAP.purchasesSucceed is set, so these two clicks change neither
		// balance.
		Run("click PackCoins1", "click PackDiamonds1");
		Assert.Equal(0, GlobalVariables.Coins);
		Assert.Equal(10, GlobalVariables.Diamonds);
		IAP.purchasesSucceed = true;
		try { Run("click PackCoins1"); }
		finally { IAP.purchasesSucceed = false; }
		// One coin pack at 0 coins gives 8000.
		Assert.Equal(8000, GlobalVariables.Coins);
		s = Run("click ClothesTab", "click Back", "wait 2");
		Assert.Contains("LevelNumber:", s);
	}

	[Fact]
	public void OnlyOneClothesItemOfATypeIsWorn()
	{
		New();
		var items = ShopItemStorage.Instance.ClothesItems;
		ClothesItem red = items.First(i => i.Id == "hat_red"), crown = items.First(i => i.Id == "hat_crown");
		red.IsUsed = true;
		crown.IsUsed = true;
		// Wearing the crown takes the red hat off: only one hat counts as used.
		Assert.Same(crown, ShopItemStorage.Instance.GetUsedClotheWithType(ClothesItem.CustomizeType.HAT));
		Assert.Equal(new[] { "shirt_default", "hat_crown" }, ShopItemStorage.Instance.GetUsedClothes().Select(i => i.Id));
	}

	[Fact]
	public void UnlockNeedsRootLevelAndPlayerLevelAndNoLockedBranch()
	{
		New();
		Assert.True(Item(UpgradeKey.CriticalHit).CheckCanBeUnlock());
		// Accurate hit starts locked. Its root must reach level 2 and the hero level 2 before it
		// opens.
		Assert.False(Item(UpgradeKey.AccurateHit).CheckCanBeUnlock());
		Item(UpgradeKey.CriticalHit).CurrentLevel = 2;
		Assert.False(Item(UpgradeKey.AccurateHit).CheckCanBeUnlock());
		GlobalVariables.HeroLevel = 2;
		Assert.True(Item(UpgradeKey.AccurateHit).CheckCanBeUnlock());
		Item(UpgradeKey.FireArrow).IsUnlocked = true;
		// Unlocking Fire arrow locks the Ice arrow branch, and a skill in a locked branch cannot
		// be unlocked.
		Assert.True(Item(UpgradeKey.IceArrow).IsLockedBranch);
		Assert.False(Item(UpgradeKey.IceArrow).CheckCanBeUnlock());
		Item(UpgradeKey.AccurateHit).SelectionState = 1;
		Item(UpgradeKey.CriticalHit).SelectionState = 1;
		// Selecting Critical hit clears the selection of Accurate hit.
		Assert.Equal(0, Item(UpgradeKey.AccurateHit).SelectionState);
	}

	[Fact]
	public void TutorialsQueueAndNeverShowAgain()
	{
		New("type LevelNumber 2", "click Play", "wait 2");
		string s = Run("click Wave");
		Assert.Contains("Tutorial_1(Clone):", s);
		// Tutorial_3 waits while Tutorial_1 is shown and comes up only after it is closed.
		Assert.DoesNotContain("Tutorial_3(Clone):", s);
		s = Run("click CloseSkill", "click HeroPage");
		Assert.Contains("Tutorial_3(Clone):", s);
		Assert.DoesNotContain("Tutorial_1(Clone):", s);
		s = Restart("type LevelNumber 2", "click Play", "wait 2");
		// After a restart the tutorials already shown stay hidden, and Tutorial_2 is the next one
		// the hero page brings up.
		Assert.DoesNotContain("Tutorial_", s);
		s = Run("click HeroPage");
		Assert.Contains("Tutorial_2(Clone):", s);
		Assert.DoesNotContain("Tutorial_1(Clone):", s);
	}

	[Fact]
	public void ATutorialAskedAgainWhileAnotherIsShownComesOnce()
	{
		// Clicks Wave twice, so the tutorials are asked for again while one is already showing.
		New("type LevelNumber 2", "click Play", "wait 2", "click Wave", "click CloseSkill", "click Wave", "click CloseSkill");
		string s = Run("click HeroPage", "click FireArrow", "click Unlock", "click CloseSkill", "click Battle", "wait 3");
		Assert.DoesNotContain("Tutorial_3(Clone)", s);
		Assert.DoesNotContain("Tutorial_4(Clone)", s);
	}

	[Fact]
	public void DataReadsDotDecimalsUnderACommaLocaleAndDefaultsMissingKeys()
	{
		CultureInfo culture = CultureInfo.CurrentCulture, comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		comma.NumberFormat.NumberGroupSeparator = ".";
		// The comma culture is only in force while New loads the data, and the finally block puts
		// the old culture back even if loading throws.
		CultureInfo.CurrentCulture = comma;
		try { New(); }
		finally { CultureInfo.CurrentCulture = culture; }
		float speed, radius;
		// GetValue returns its receiver, so the calls chain. Speed is read from a dot-decimal
		// value as 1.5, and Radius comes out as the passed default 3.
		DBManager.Instance["WARDER_1"].GetValue("Speed", out speed, 0f).GetValue("Radius", out radius, 3f);
		Assert.Equal(1.5f, speed);
		Assert.Equal(3f, radius);
	}

	[Fact]
	public void AWinAtHeroLevel75CountsForTheResearcher()
	{
		New();
		GlobalVariables.HeroLevel = 75;
		// A fade to the end screen at hero level 75 adds a point to the researcher achievement.
		WindowsController.Instance.StartFadeTo(EGameState.END_SCREEN);
		Run("wait 2");
		Assert.Equal(1, Achive("achive_researcher").CurrentPoints);
	}

	[Fact]
	public void ProgressAndAchievementsSurviveRestart()
	{
		New("click Bonus");
		GlobalVariables.HeroLevel = 3;
		GlobalVariables.HeroExpiriens = 100;
		GlobalVariables.ActiveMissionLevel = 4;
		Item(UpgradeKey.FireArrow).IsUnlocked = true;
		Item(UpgradeKey.FireArrow).CurrentLevel = 2;
		Item(UpgradeKey.FireArrow).SelectionState = 1;
		ShopItemStorage.Instance.ClothesItems.First(i => i.Id == "hat_red").IsUsed = true;
		string s = Restart();
		Assert.Contains("LevelNumber: input \"4\"", s);
		Assert.Contains("PlayerLevel: \"Level 3\"", s);
		// Level 3 needs 1500 experience, and the saved 100 is shown against it.
		Assert.Contains("ProgressText: \"100/1500\"", s);
		Assert.Equal(new[] { 1500, 110 }, new[] { GlobalVariables.Coins, GlobalVariables.Diamonds });
		Assert.Equal(2, Item(UpgradeKey.FireArrow).CurrentLevel);
		Assert.True(Item(UpgradeKey.FireArrow).IsUnlocked);
		Assert.Equal(1, Item(UpgradeKey.FireArrow).SelectionState);
		Assert.Equal("hat_red", ShopItemStorage.Instance.GetUsedClotheWithType(ClothesItem.CustomizeType.HAT).Id);
		Assert.Equal(2, Achive("achive_fanat").CurrentPoints);
		Assert.True(Achive("achive_builder").CurrentPoints > 0);
	}

	[Fact]
	public void RussianTextsWithLangRu()
	{
		string lang = Environment.GetEnvironmentVariable("LANG");
		// The language is taken from LANG when the game starts. The finally block restores the old
		// value, which may be null and then removes the variable.
		Environment.SetEnvironmentVariable("LANG", "ru_RU.UTF-8");
		try
		{
			string s = New();
			Assert.Contains("PlayerLevel: \"Уровень 1\"", s);
			Assert.Contains("Title: \"Защита крепости\"", s);
			s = Run("type LevelNumber 2", "click Play", "wait 2", "click HeroPage", "click FireArrow");
			Assert.Contains("NextValueName: \"Далее:\"", s);
		}
		finally { Environment.SetEnvironmentVariable("LANG", lang); }
	}

	[Fact]
	public void EditorToolsWriteAndReadAssetsResources()
	{
		New();
		string cwd = Directory.GetCurrentDirectory();
		Directory.CreateDirectory(Path.Combine(dir, "Assets/Resources"));
		// The save and load tools work on Assets/Resources under the current directory, so it is
		// switched to the test's directory and switched back in the finally block.
		Directory.SetCurrentDirectory(dir);
		try
		{
			UpgradesStorage.Instance.SaveToFile();
			Locale.LocalizationDB.Instance.SaveToFile();
			UpgradesStorage.Instance.LoadFromFile();
			Locale.LocalizationDB.Instance.LoadFromFile();
			// Reloading from the files just written gives 36 upgrade items and 9 magic skill
			// parameter sets.
			Assert.Equal(36, UpgradesStorage.Instance.Items.Count);
			Assert.Equal(9, UpgradesStorage.Instance.MagicSkillParameters.Count);
			Assert.Contains("messageNoCoins", File.ReadAllText(Path.Combine(dir, "Assets/Resources/Localization.xml")));
		}
		finally { Directory.SetCurrentDirectory(cwd); }
	}

	/// <summary>
	/// A target for messages sent by method name. The private methods are found by name, and Got
	/// keeps the last value received.
	/// </summary>
	class Probe : MonoBehaviour
	{
		public object Got;
		void Take(int v) { Got = v; }
		void Say(string v) { Got = v; }
	}

	[Fact]
	public void GameReactingShowsHidesDestroysAndSends()
	{
		New();
		GameObject shown = new GameObject("Shown"), hidden = new GameObject("Hidden"), gone = new GameObject("Gone");
		shown.SetActive(false);
		Probe a = new GameObject("A").AddComponent<Probe>(), b = new GameObject("B").AddComponent<Probe>();
		GameReacting r = new GameObject("R").AddComponent<GameReacting>();
		// All three reaction lists share the name "go", so one DoAll call runs the show, hide and
		// destroy reactions, the scripted call and the relay.
		r.GameReactions = new[] { new MReaction { NameReacting = "go", ReactionObjects = new[] {
			new MReactionObject { Object = new[] { shown }, ReactionType = EReactionType.ERT_SHOW },
			new MReactionObject { Object = new[] { hidden }, ReactionType = EReactionType.ERT_HIDE },
			new MReactionObject { Object = new[] { gone }, ReactionType = EReactionType.ERT_DESTROY } } } };
		r.GameScriptions = new[] { new MScripting { NameScript = "go", ScriptionObjects = new[] {
			new MScriptionObject { Object = new[] { a.gameObject }, FunctionName = "Take", FunctionValue = 7 } } } };
		r.GameRetranslations = new[] { new MRetranslation { NameRetranslation = "go", RetranslationObjects = new[] {
			new MRetranslationObject { Object = new[] { b.gameObject }, FunctionName = "Say" } } } };
		// The value 7 reaches Take from the scripting entry, and the text after the comma,
		// "hello", reaches Say through the relay.
		r.DoAll("go,hello");
		Run("wait 0.1");
		Assert.True(shown.activeSelf);
		Assert.False(hidden.activeSelf);
		// A destroyed object compares equal to null. The 0.1-second wait lets the destroy happen
		// first.
		Assert.True(gone == null);
		Assert.Equal(7, a.Got);
		Assert.Equal("hello", b.Got);
	}
}
