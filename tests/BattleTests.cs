/*
 * Battles through the console player: a mission from Play to the win or the game-over screen, with
 * waves, enemies at the fence, shooting and pause; then the rules the battle rests on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class BattleTests
{
	/// <summary>
	/// Holds the lines the host writes once Battle points Host.LogSink at it. Battle clears it, so
	/// a test sees only the lines of its own battle.
	/// </summary>
	static readonly List<string> log = new List<string>();
	static string Do(string line) { return ConsolePlayer.Do(line); }
	static Generator Gen { get { return Generator.Instance; } }
	/// <summary>
	/// Builds a new list on each read. Enemies destroyed since spawning compare equal to null and
	/// are dropped along with the dead, so a caller may kill or move them while looping over the
	/// result.
	/// </summary>
	static List<BasicEnemy> Alive { get { return Gen.EnemiesOnLevel.Where(e => e != null && !e.IsDead).ToList(); } }
	/// <summary>
	/// Prefab instances carry the "(Clone)" suffix, so the asserts compare against names such as
	/// "InGameGUI(Clone)".
	/// </summary>
	static string Shown { get { return WindowsController.Instance.ActiveScreen.name; } }

	/// <summary>A new game; before is run on the main menu, then the mission's Play (and Battle when it is not mission 1).</summary>
	static void Battle(int mission = 1, Action before = null, float settle = 1.5f)
	{
		// Each battle runs on a temp directory named by a new GUID, so nothing saved by an earlier
		// test is in it.
		ConsolePlayer.Start(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
		log.Clear();
		Host.LogSink = log.Add;
		// The one-second wait lets the main menu come up before it is touched.
		Do("wait 1");
		// Runs while the main menu shows and before the mission is typed, so values it sets, such
		// as hero level or experience, are in place when the battle starts.
		if (before != null) before();
		Do("type LevelNumber " + mission);
		Do("click Play");
		Do("wait 1");
		// Mission 1 goes from Play straight into the battle; other missions stop on a screen that
		// has a Battle button first.
		if (mission != 1) Do("click Battle");
		// Formatted with the invariant culture so 1.5 is written "1.5" and not "1,5" under a comma
		// locale.
		Do("wait " + settle.ToString(CultureInfo.InvariantCulture));
		// Seeding after setup fixes the sequence UnityEngine.Random gives for the rest of the
		// test.
		UnityEngine.Random.seed = 6;
	}

	/// <summary>Presses on the enemy's body as a player taps it.</summary>
	static void PressOn(BasicEnemy e)
	{
		// Aims one unit above the enemy's pivot, at the body rather than the feet, and maps that
		// point through the main camera to screen pixels.
		Vector3 p = Camera.main.WorldToScreenPoint(e.transform.position + Vector3.up);
		// The invariant culture keeps a dot as the decimal point in the press command.
		Do(string.Format(CultureInfo.InvariantCulture, "press {0} {1}", p.x, p.y));
	}

	/// <summary>Shoots the nearest enemy (or only the given one), aiming anew every half second, for up to the given time.</summary>
	static void Shoot(float seconds, BasicEnemy only = null)
	{
		// One round per half second: for seconds = 4 that is at most 8 presses.
		for (float t = 0f; t < seconds; t += 0.5f)
		{
			// Enemies walk towards smaller z, so the lowest z is the one closest to the fence.
			BasicEnemy e = only ?? Alive.OrderBy(x => x.transform.position.z).FirstOrDefault();
			// && binds tighter than ||. The loop stops when the given enemy is dead, or when
			// nobody is alive and no waves are left to come.
			if (only != null && only.IsDead || e == null && Gen.LevelParameters.SchemeInLevel.Count == 0) break;
			// Releasing first makes each round a fresh press at the target's current screen
			// position.
			Do("release");
			if (e != null) PressOn(e);
			Do("wait 0.5");
		}
		// Leaves no press held once the caller goes on.
		Do("release");
	}

	[Fact]
	public void BattleStartShowsTheHudTutorialAndTheMissionWaves()
	{
		Battle();
		string s = Do("screen");
		Assert.Equal("InGameGUI(Clone)", Shown);
		Assert.Contains("Coins: \"500\"", s);
		Assert.Contains("Diamonds: \"10\"", s);
		Assert.Contains("Mission: \"1\"", s);
		Assert.Contains("Tutorial_5(Clone)", s);
		Assert.Contains("LifeBar(Clone): slider 1", s);
		// Mission 1 is scripted with two waves, Group2 and then Single.
		Assert.Equal(new[] { "Group2", "Single" }, Gen.LevelParameters.SchemeInLevel.Select(p => p.LevelsGroupName));
		Assert.Equal(9f, Gen.MaxLevelTime);
		Assert.Contains("ProgressLine: mission 5% done", s);
		Do("wait 4");
		// Four more seconds of the 9-second mission raise the progress line from 5% to 50%.
		Assert.Contains("ProgressLine: mission 50% done", Do("screen"));
		Assert.Equal(3, Gen.Generated);
	}

	[Fact]
	public void EnemiesWalkToTheFenceAndAttackIt()
	{
		Battle();
		BasicEnemy first = Alive[0];
		float z = first.transform.position.z;
		// Enemies spawn beyond z = 15 and walk towards the fence at smaller z.
		Assert.True(z > 15f);
		Do("wait 3");
		Assert.Equal(EMovementType.FORWARD, first.State.MovementType);
		Assert.True(first.transform.position.z < z - 4f);
		Do("wait 9");
		Assert.Equal(EMovementType.ATTACK, first.State.MovementType);
		// Once at the fence, the enemy's collision target is the fence itself, and its attacks
		// lower the fence's health.
		Assert.Same(MainFence.Instance, first.CollidedEnemy);
		Assert.True(MainFence.Instance.Health < 100f);
		Assert.DoesNotContain("Life: slider 1\n", Do("screen"));
	}

	[Fact]
	public void PressingOnAnEnemyShootsItDeadAndPays()
	{
		Battle();
		BasicEnemy e = Alive[0];
		// The screen listing gives a ready press command next to each life bar. The group captures
		// it, for example "press 412.5 300".
		Match aim = Regex.Match(Do("screen"), @"LifeBar\(Clone\): slider 1 (press \S+ \S+)\n");
		Do(aim.Groups[1].Value);   // the point the screen gives for the enemy's life bar
		Do("wait 1");
		Do("release");
		Assert.True(e.Health < e.MaxHealth);
		// Keeps hitting only this enemy for up to 4 seconds and stops early once it is dead.
		Shoot(4f, e);
		Assert.True(e.IsDead);
		Assert.Equal(EMovementType.DEATH, e.State.MovementType);
		// 500 starting coins plus 3 for the kill.
		Assert.Equal(503, GlobalVariables.Coins);
		Assert.Contains("Coins: \"503\"", Do("screen"));
		Assert.Equal(19, LevelStatistics.Expiriens);
		LifeBar bar = e.HealthBar;
		Assert.NotNull(bar);
		// After four seconds the dead body is destroyed. The enemy and its life bar then compare
		// equal to null, and only then is the kill counted.
		Do("wait 4");
		Assert.True(e == null);
		Assert.Equal(1, LevelStatistics.Kills);
		Assert.True(bar == null);
	}

	[Fact]
	public void PauseStopsTimeRestoreResumesAndMainMenuLeavesTheBattle()
	{
		Battle();
		BasicEnemy e = Alive[0];
		Do("click Pause");
		Assert.Contains("Restore: (click)", Do("screen"));
		// Pause sets the time scale to 0. The waits below advance scaled time, so the enemy's z
		// must stay the same.
		Assert.Equal(0f, Time.timeScale);
		float z = e.transform.position.z;
		Do("wait 2");
		Assert.Equal(z, e.transform.position.z);
		Do("click Restore");
		Assert.Equal(1f, Time.timeScale);
		Assert.DoesNotContain("Restore", Do("screen"));
		Assert.Contains("Pause: [ ]", Do("screen"));
		Do("wait 1");
		Assert.True(e.transform.position.z < z);
		Do("click Pause");
		Do("click MainMenu");
		// Leaving through the main menu destroys every enemy and sets the time scale back to 1,
		// even though the game was paused.
		Do("wait 1.5");
		Assert.Equal("MainScreen(Clone)", Shown);
		Assert.True(e == null);
		Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(BasicEnemy)));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void WinningCountsCreditsLevelsUpAndAdvancesTheMission()
	{
		// 70 experience before the mission; the kills push it past the 80 that level 1 needs (the
		// "0/80" the menu shows).
		Battle(1, () => GlobalVariables.HeroExpiriens = 70f);
		// Shoots the nearest enemy until the field is clear and no waves are left, within 60
		// seconds.
		Shoot(60f);
		Animation hero = Hero.Instance.GetComponent<Animation>();
		// Polls for up to 50 × 0.1 = 5 seconds for the hero's win animation.
		for (int i = 0; i < 50 && !hero.IsPlaying("win"); i++) Do("wait 0.1");
		Assert.True(hero.IsPlaying("win"));
		Assert.Equal(100f, MainFence.Instance.Health);
		// Waits until the win screen is active and its fade has finished, so the press below
		// reaches the screen.
		for (int i = 0; i < 50 && (Shown != "WinScreen(Clone)" || WindowsController.Instance.Fade.activeSelf); i++) Do("wait 0.1");
		Do("press 400 240");
		Assert.True(WindowsController.Instance.ActiveScreen.GetComponent<Animation>().IsPlaying("LevelUp"));
		Do("release");
		string s = Do("screen");
		Assert.Contains("Kills: \"4\"", s);
		Assert.Contains("Coins: \"100\"", s);
		Assert.Contains("Diamonds: \"2\"", s);
		Assert.Contains("Life: \"100%\"", s);
		Assert.Contains("Level: \"2\"", s);
		Assert.Contains("Experience: \"" + LevelStatistics.Expiriens + "\"", s);
		// Four kills at 3 coins each give 12, and the win adds 100. Diamonds go from 10 to 12 in
		// the same way.
		Assert.Equal(500 + 12 + 100, GlobalVariables.Coins);
		Assert.Equal(12, GlobalVariables.Diamonds);
		Assert.Equal(2, GlobalVariables.HeroLevel);
		// The level-up spends 80 experience and keeps the rest: 70 + earned − 80.
		Assert.Equal(70f + LevelStatistics.Expiriens - 80f, GlobalVariables.HeroExpiriens);
		Assert.Equal(2, GlobalVariables.ActiveMissionLevel);
		Assert.Equal(1, IWAchivementManager.Instance.GetAchiveByID("achive_defender").CurrentPoints);
		Assert.Equal(2, ConfigManager.Instance.GetParameterAsInt("adCounterWin", 1));
		Do("click Facebook");
		Do("click Twitter");
		// The share buttons only log a line, which the log captures.
		Assert.Contains(log, l => l.StartsWith("Facebook: feed dialog"));
		Assert.Contains(log, l => l.StartsWith("Twitter: status"));
		Do("click Continue");
		Do("wait 1.5");
		Assert.Equal("SkillsScreen(Clone)", Shown);
	}

	[Fact]
	public void TheFallenFenceShowsGameOverWithTheFieldCleared()
	{
		Battle();
		// Waits up to 160 × 0.5 = 80 seconds for the fence object to be destroyed.
		for (int i = 0; i < 160 && MainFence.Instance != null; i++) Do("wait 0.5");
		Assert.False(Gen.CanGenerate);
		Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(BasicEnemy)));
		// Enemies are children of the generator's transform, so a child count of zero means none
		// are left.
		Assert.Equal(0, Gen.transform.childCount);
		Do("wait 1.5");
		Assert.Equal("GameOverScreen(Clone)", Shown);
		Assert.Contains("Title: \"Defeat\"", Do("screen"));
		// A defeat leaves the active mission where it was.
		Assert.Equal(1, GlobalVariables.ActiveMissionLevel);
		Do("click Continue");
		Do("wait 1.5");
		Assert.Equal("SkillsScreen(Clone)", Shown);
	}

	[Fact]
	public void WavesFollowTheirPausesAndABossWaveWaitsForAClearField()
	{
		Battle();
		Assert.Equal(1, Gen.Generated);
		Do("wait 3.5");
		// The second wave arrives between 3.5 and 4.5 seconds in, and Generated goes from 1 to 3.
		Assert.Equal(1, Gen.Generated);
		Do("wait 1");
		Assert.Equal(3, Gen.Generated);
		Gen.LevelParameters.SchemeInLevel.Clear();
		Gen.LevelParameters.SchemeInLevel.Add(new LevelParameter { LevelsGroupName = "Boss2" });
		// Swaps the remaining waves for one boss wave and sets its delay to zero, so only the
		// field's state holds the boss back.
		Gen.TimeToCreate = 0f;
		Do("wait 2");
		// Ordinary enemies are still alive, so the boss wave has not spawned after 2 seconds.
		Assert.DoesNotContain(Gen.EnemiesOnLevel, e => e.IsBoss);
		// Clearing the field lets the boss wave through within the next 4 seconds.
		foreach (BasicEnemy e in Alive) e.ReceiveDamage(1000f);
		Do("wait 4");
		Assert.Contains(Gen.EnemiesOnLevel, e => e.EnemyType == EEnemy.BOSS_2);
	}

	[Fact]
	public void AMissionWithoutAScriptIsGeneratedFromTheTuningWithItsBossWave()
	{
		Battle(5);
		List<LevelParameter> waves = Gen.LevelParameters.SchemeInLevel;
		Assert.Equal(39, Gen.LevelParameters.LevelNumber);
		Assert.Equal("Boss1", waves.Last().LevelsGroupName);
		List<LevelParameter> groups = waves.Where(w => w.Name.StartsWith("Group_")).ToList();
		Assert.Equal(Gen.CyclesCount, groups.Count);
		Assert.Equal(3, groups.Count);   // the tuning's cycles up to mission 5, however often it was read
		Assert.Equal(EEnemy.FOOTMAN_2, groups[0].Enemy);
		// The last generated group has no pause after it; the boss wave follows at once.
		Assert.Equal(0f, groups.Last().Pause);
		Assert.All(waves, w => Assert.NotNull(Gen.GetScheme(w.LevelsGroupName).Enemies));
		Assert.All(waves.Take(waves.Count - 1), w => Assert.Contains(w.Enemy, new[] { EEnemy.WARDER_1, EEnemy.WARDER_2, EEnemy.WARDER_3, EEnemy.FOOTMAN_1, EEnemy.FOOTMAN_2 }));
		// The wave pauses add up to the mission's total time, checked to 3 decimal places.
		Assert.Equal(Gen.MaxLevelTime, waves.Sum(w => w.Pause), 3);
		LevelStatistics.ActiveLevel = 101;   // past the last tier's first mission, the last tier stays
		Gen.RefreshEnemiesForLevel();
		// At active level 101 the first enemy slot draws only from the tier-3 types.
		Assert.Contains(Gen.GetEnemyForLevel(0), new[] { EEnemy.WARDER_3, EEnemy.FOOTMAN_3, EEnemy.KNIGHT_3, EEnemy.ARCHER_3, EEnemy.WIZARD_3 });
	}

	[Fact]
	public void AWizardInADefaultSlotLeavesTheSchemeAsLoaded()
	{
		Battle();
		// Empties the field, and the half-second wait lets the removals happen. With no waves and
		// GameStarted off, only the two calls below spawn enemies.
		Gen.ClearGenerator();
		Do("wait 0.5");
		Gen.LevelParameters.SchemeInLevel.Clear();
		Gen.GameStarted = false;
		Gen.GenerateGroup(Gen.GetScheme("Group3"), EEnemy.WIZARD_1);
		Gen.GenerateGroup(Gen.GetScheme("Group3"), EEnemy.WARDER_1);
		Do("wait 0.1");
		// Group3 gives three enemies per call here, so the two calls make six.
		Assert.Equal(6, Alive.Count);
		Assert.Equal(1, Alive.Count(e => e.EnemyType == EEnemy.WIZARD_1));   // one in the wizard wave, none in the next
	}

	[Fact]
	public void ABossKilledDuringItsFastMoveIsRemovedAndTheMissionIsWon()
	{
		// Mission 25 ends with a Boss_5 wave, which the cast below relies on.
		Battle(25);
		List<LevelParameter> waves = Gen.LevelParameters.SchemeInLevel;
		waves.RemoveRange(0, waves.Count - 1);   // the boss wave alone
		Gen.TimeToCreate = 0f;
		foreach (BasicEnemy e in Alive) e.ReceiveDamage(1000f);
		Do("wait 4");
		Boss_5 boss = (Boss_5)Alive.Single();
		// Starts the boss's fast move by coroutine name, then kills it 0.1 seconds into that move.
		boss.StartCoroutine("FastChangePosition");
		Do("wait 0.1");
		boss.ReceiveDamage(100000f);
		// Polls for up to 10 seconds until the win screen shows.
		for (int i = 0; i < 100 && Shown != "WinScreen(Clone)"; i++) Do("wait 0.1");
		Assert.True(boss == null);
		Assert.Equal("WinScreen(Clone)", Shown);
	}

	[Fact]
	public void ArrowDamageGoesThroughArmourAndTheHeroLevel()
	{
		Battle(1, () => GlobalVariables.HeroLevel = 3);
		BasicEnemy e = Alive[0];
		e.Armor = 100f;
		float health = e.Health;
		PressOn(e);
		Do("wait 0.9");
		Do("release");
		// A 10-damage arrow against 100 armour deals 10 × 100 / (100 + 100) = 5. The 1.03 factor
		// for hero level 3 makes that 5.15, checked to 3 decimal places.
		Assert.Equal(health - 10f * 100f / 200f * 1.03f, e.Health, 3);
	}

	[Fact]
	public void ArrowsAxesStonesAndCastsHitTheFenceFromAfarAndTwoArchersKeepShooting()
	{
		Battle();
		// Each ranged type is tried alone, with the field cleared and the fence healed before each
		// run.
		foreach (EEnemy type in new[] { EEnemy.ARCHER_1, EEnemy.WARDER_3, EEnemy.CATAPULT_1, EEnemy.WIZARD_3 })
		{
			Gen.ClearGenerator();
			Do("wait 0.5");
			Gen.LevelParameters.SchemeInLevel.Clear();
			Gen.GameStarted = false;
			MainFence.Instance.Health = MainFence.Instance.MaxHealth;
			Gen.GenerateGroup(Gen.GetScheme("Single"), type);
			Do("wait 0.1");
			BasicEnemy shooter = Alive.First(e => e.EnemyType == type);
			foreach (BasicEnemy e in Alive.Where(e => e != shooter))
				e.transform.position = shooter.transform.position + new Vector3(0f, 0f, 0.5f);
			for (int i = 0; i < 60 && MainFence.Instance.Health == MainFence.Instance.MaxHealth; i++)
			{
				// Zeroing the others' damage in every round means any loss of fence health comes
				// from the shooter's type.
				foreach (BasicEnemy e in Alive) if (e.EnemyType != type) e.Damage = 0f;
				Do("wait 0.5");
			}
			Assert.True(MainFence.Instance.Health < MainFence.Instance.MaxHealth, type.ToString());
			// The shooter stops beyond z = 5, so its hits land from a distance and not at the
			// fence.
			Assert.True(shooter.transform.position.z > 5f);
			if (type == EEnemy.CATAPULT_1) Assert.InRange(shooter.transform.position.z, 15.5f, Gen.ZPoint);   // behind where its load lands
		}
		Gen.ClearGenerator();
		Do("wait 0.5");
		MainFence.Instance.Health = MainFence.Instance.MaxHealth;
		// A scheme with a single slot, built in code, so each call spawns exactly one archer.
		EnemyScheme one = new EnemyScheme { Enemies = new List<EnemySchemeParameter> { new EnemySchemeParameter { EnemyType = 1 } } };
		List<BasicEnemy> archers = new List<BasicEnemy>();
		for (int i = 0; i < 2; i++)
		{
			Gen.GenerateGroup(one, EEnemy.ARCHER_1);
			// The newest child of the generator's transform is the archer just spawned. Both
			// archers are put on the same spot at the generator's z.
			Transform t = Gen.transform.GetChild(Gen.transform.childCount - 1);
			t.position = new Vector3(0f, -1f, Gen.ZPoint);
			archers.Add(t.GetComponent<BasicEnemy>());
		}
		Do("wait 0.1");
		// The archers are made too tough for the hero's arrows to kill in the time below.
		foreach (BasicEnemy e in archers) e.Health = 100000f;
		Do("wait 8");
		Shoot(8f, archers[0]);   // two archers at one spot, shot at by the hero, keep shooting
		Assert.DoesNotContain(log, l => l.StartsWith("Error"));
		// Over 16 seconds the fence has taken at least three archer hits, so the stacked archers
		// kept shooting while being hit.
		Assert.True(MainFence.Instance.Health <= MainFence.Instance.MaxHealth - 3 * archers[0].Damage);
	}
}
