/*
 * Perks and arrows, magic, fort upgrades, special enemies and bosses through the console player;
 * then the rules they rest on. Upgrades are set through UpgradesStorage as the skills
 * screen stores them; enemies are spawned through the generator as a wave does it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Upgrades;
using Xunit;

public class PerkMagicTests
{
	/// <summary>
	/// Forwards one console line to the player and returns its text output, which tests search with
	/// Contains, as with "screen".
	/// </summary>
	static string Do(string line) { return ConsolePlayer.Do(line); }
	static UpgradeItem Item(UpgradeKey key) { return UpgradesStorage.Instance.GetItem(key); }
	/// <summary>
	/// Only objects active in the hierarchy count, and only components on the scene objects
	/// themselves, not on their children.
	/// </summary>
	static T[] All<T>() where T : Component
	{
		return Host.SceneObjects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).Where(c => c != null).ToArray();
	}

	/// <summary>A new game with the upgrades bought (key, level pairs), then mission 1's battle; quiet holds its waves.</summary>
	static void Battle(bool quiet, params object[] upgrades)
	{
		// Each battle gets a new unique folder under the temp path built from a Guid.
		ConsolePlayer.Start(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
		Do("wait 1");
		// Reads the arguments two at a time as key then level. An odd count throws at upgrades[i +
		// 1], and a level that is not a boxed int fails the cast.
		for (int i = 0; i < upgrades.Length; i += 2)
		{
			UpgradeItem item = Item((UpgradeKey)upgrades[i]);
			item.CurrentLevel = (int)upgrades[i + 1];
			// The level alone is not enough; the item is also marked unlocked, the way a bought
			// upgrade is stored.
			item.IsUnlocked = true;
		}
		Do("click Play");
		Do("wait 3");
		// The seed is set after the battle has started, so the test's own random rolls follow the
		// same sequence on each run.
		UnityEngine.Random.seed = 3;
		if (!quiet) return;
		// Turns off wave generation, then destroys every enemy already spawned under the
		// generator.
		Generator.Instance.CanGenerate = false;
		foreach (Transform t in Generator.Instance.transform) UnityEngine.Object.Destroy(t.gameObject);
		// Unity destroys objects at the end of a frame, so this wait lets them go before the test
		// spawns its own.
		Do("wait 0.1");
	}

	static BasicEnemy Spawn(EEnemy type, float x, float z, float health = 0f, bool still = false)
	{
		Transform g = Generator.Instance.transform;
		// A scheme with a single parameter whose EnemyType is 1, so GenerateGroup makes one group
		// of the given type.
		EnemyScheme one = new EnemyScheme { Enemies = new List<EnemySchemeParameter> { new EnemySchemeParameter { EnemyType = 1 } } };
		Generator.Instance.GenerateGroup(one, type, false);
		// The generator's last child is taken as the new enemy; the catapult test expects this to
		// be the catapult even though its escort is also added.
		Transform t = g.GetChild(g.childCount - 1);
		t.position = new Vector3(x, -1f, z);
		// One frame lets the enemy start up before health and state are read or changed.
		Do("wait 0.04");
		BasicEnemy e = t.GetComponent<BasicEnemy>();
		// The default of 0 keeps the type's own health; a positive value sets both the maximum and
		// the current health, so later checks can compare against it.
		if (health > 0f) { e.MaxHealth = health; e.Health = health; }
		// With Working off, the enemy's state stays put, so arrows and spells find it where it was
		// placed.
		if (still) e.State.Working = false;
		return e;
	}

	static void Press(Vector3 world)
	{
		Vector3 s = Camera.main.WorldToScreenPoint(world);
		// The invariant culture keeps '.' as the decimal point in the command, whatever the
		// machine's locale.
		Do(string.Format(CultureInfo.InvariantCulture, "press {0} {1}", s.x, s.y));
	}

	/// <summary>Holds a press on the point for the seconds given; returns every arrow seen in flight.</summary>
	static List<ArrowBase> Shoot(Vector3 at, float seconds, Action<float> each = null)
	{
		List<ArrowBase> seen = new List<ArrowBase>();
		Press(at);
		// Steps of 0.1 s, so 6 seconds gives about 60 polls; each arrow is added once, by
		// reference, on the first poll it is seen.
		for (float t = 0f; t < seconds; t += 0.1f)
		{
			Do("wait 0.1");
			foreach (ArrowBase a in All<ArrowBase>()) if (!seen.Contains(a)) seen.Add(a);
			// The callback gets the time at the start of the step, so it gets 0 after the first
			// 0.1 s wait.
			if (each != null) each(t);
		}
		Do("release");
		return seen;
	}

	static void Hit(string arrow, BasicEnemy e, int count = 1)
	{
		for (int i = 0; i < count; i++)
		{
			Transform t = IWPoolManager.Instance.CreateObject(arrow);
			ArrowBase a = t.GetComponent<ArrowBase>();
			// BaseInit runs before the arrow is moved onto the enemy, 0.5 above its position.
			a.BaseInit();
			t.position = e.transform.position + new Vector3(0f, 0.5f, 0f);
		}
		// Every arrow is placed before this single wait, so with count 2 both land on the same
		// frame.
		Do("wait 0.04");   // the arrows' triggers meet the enemy on this frame
	}

	[Fact]
	public void ChancePerksReplaceTheSimpleArrowAndTwoArrowsFiresPairs()
	{
		Battle(true, UpgradeKey.CriticalHit, 5, UpgradeKey.ExplosiveArrow, 5, UpgradeKey.FireArrow, 5, UpgradeKey.IceArrow, 5,
			UpgradeKey.PoisonousArrow, 5, UpgradeKey.ThroughShot, 5, UpgradeKey.TwoArrows, 1, UpgradeKey.ArrowRate, 5);
		// Three still warders side by side with 100000 health stay alive and in place for the
		// whole 6 s of fire.
		BasicEnemy e = Spawn(EEnemy.WARDER_1, 0f, 8f, 100000f, true);
		Spawn(EEnemy.WARDER_1, -0.9f, 8f, 100000f, true);
		Spawn(EEnemy.WARDER_1, 0.9f, 8f, 100000f, true);
		List<ArrowBase> arrows = Shoot(e.transform.position, 6f);
		// With TwoArrows bought, shots come in pairs, so the number of arrows seen must be even.
		Assert.True(arrows.Count >= 10 && arrows.Count % 2 == 0, "pairs: " + arrows.Count);
		Assert.DoesNotContain(arrows, a => a is SimpleArrow);
		// With every chance perk at level 5, at least four arrow types are expected over the
		// volley.
		Assert.True(arrows.Select(a => a.GetType()).Distinct().Count() >= 4);
		Assert.True(e.Health < e.MaxHealth);
	}

	[Fact]
	public void LethalForcePushesAndStunShotStuns()
	{
		Battle(true, UpgradeKey.Lethalforce, 5, UpgradeKey.StunShot, 5, UpgradeKey.ArrowRate, 5);
		BasicEnemy e = Spawn(EEnemy.WARDER_1, 0f, 12f, 100000f);
		bool pushed = false, stunned = false;
		List<ArrowBase> arrows = new List<ArrowBase>();
		// Up to 20 one-second volleys; it stops as soon as both effects have been seen at least
		// once.
		for (int i = 0; i < 20 && !(pushed && stunned); i++)
			arrows.AddRange(Shoot(e.transform.position, 1f, t =>
			{
				// The flags are ORed, so a push or stun seen on any single poll counts.
				pushed |= e.GetComponent<PushDebaff>() != null;
				stunned |= e.IsStun;
			}));
		// With Lethalforce at 5, no other arrow type is expected.
		Assert.All(arrows, a => Assert.IsType<LethalForceArrow>(a));
		Assert.True(pushed && stunned);
	}

	[Fact]
	public void MagicButtonsCastWithManaAndCooldown()
	{
		Battle(true, UpgradeKey.ManaRegen, 1, UpgradeKey.Fireball, 1);
		string s = Do("screen");
		Assert.Contains("FireballIcon: sprite fireball", s);   // nothing selected in the branch: its root
		Assert.Contains("WaveLock", s);
		Assert.Contains("ThunderStormLock", s);
		Assert.DoesNotContain("FireballLock", s);
		BasicEnemy near = Spawn(EEnemy.WARDER_1, 0f, 10f, 1000f, true), far = Spawn(EEnemy.WARDER_1, 0f, 16f, 1000f, true);
		HeroMPData mp = Hero.Instance.Stats.MP;
		// With 7 mana, one fireball leaves 2 to 3 after the 1 s wait, which allows for a little
		// regeneration.
		mp.Value = 7;
		Do("click MagicFireball");
		Press(near.transform.position);
		Do("release");
		Do("wait 1");
		Assert.True(near.Health < 1000f);
		// The far warder at z 16 is 6 units from the target and must stay untouched.
		Assert.Equal(1000f, far.Health);
		Assert.InRange(mp.Value, 2f, 3f);
		Assert.Contains("FireballLowMana", Do("screen"));
		Assert.True(All<UIFilledSprite>().First(f => f.name == "FireballCooldown").fillAmount < 1f);
		// A second click while mana is low and the cooldown runs must not arm the spell, and Wave
		// is still locked.
		Do("click MagicFireball");
		Assert.False(MagicSkillController.Instance.isMagicActivated);
		Do("click MagicWave");
		Assert.False(MagicSkillController.Instance.isMagicActivated);
		// After 6 s the fireball's cooldown fill is back to 1.
		Do("wait 6");
		Assert.True(mp.Value > 2f);
		Assert.Equal(1f, All<UIFilledSprite>().First(f => f.name == "FireballCooldown").fillAmount);
		int diamonds = GlobalVariables.Diamonds;
		// ManaPlus costs exactly one diamond and fills mana to its maximum.
		Do("click ManaPlus");
		Assert.Equal(diamonds - 1, GlobalVariables.Diamonds);
		Assert.Equal(mp.maxValue, mp.Value);
	}

	[Fact]
	public void FortUpgradesAddLifeSlowAndMine()
	{
		Battle(true, UpgradeKey.Wall, 3, UpgradeKey.Masonry, 5, UpgradeKey.Moat, 5, UpgradeKey.Mines, 5);
		FortController fort = All<FortController>().Single();
		Assert.NotNull(fort.currentDefence);
		Assert.NotEmpty(All<MoatRowController>());
		MineController mine = All<MineController>().First();
		// The warder is placed 3 units past the mine along z and is left free to walk onto it.
		BasicEnemy e = Spawn(EEnemy.WARDER_1, mine.transform.position.x, mine.transform.position.z + 3f, 1000f);
		for (int i = 0; i < 60 && e.Health == 1000f; i++) Do("wait 0.1");
		// The mine takes exactly 100 from 1000, then its collider stays off until it rearms within
		// 10 s.
		Assert.Equal(900f, e.Health);
		Assert.False(mine.collider.enabled);
		Do("wait 10");
		Assert.True(mine.collider.enabled);
		BasicEnemy m = Spawn(EEnemy.WARDER_1, 5f, 7f, 1000f);
		float speed = m.MovingSpeed, wait = m.TimeToAttack;
		for (int i = 0; i < 40 && !m.IsHasDebaff(EDebaff.MOAT); i++) Do("wait 0.05");
		// The moat slows by 0.7 and stretches the attack wait by the same factor; a 1.0 s wait
		// becomes about 1.4286 s.
		Assert.Equal(speed * 0.7f, m.MovingSpeed, 3);
		Assert.Equal(wait / 0.7f, m.TimeToAttack, 3);
	}

	[Fact]
	public void SpecialEnemiesDoWhatTheirClassesSay()
	{
		Battle(true);
		MainFence fence = MainFence.Instance;
		// The fence is given 100000 health so enemy attacks during the long waits cannot end the
		// battle.
		fence.MaxHealth = 100000f;
		fence.Health = 100000f;
		int n = Generator.Instance.transform.childCount;
		Catapult catapult = (Catapult)Spawn(EEnemy.CATAPULT_1, -3f, 14f, 1000f);
		// A catapult brings an escort, so two children are added, not one.
		Assert.True(Generator.Instance.transform.childCount == n + 2, "escort");
		Spawn(EEnemy.WARDER_1, -3f, 14.5f, 1000f, true);
		bool stone = false, thrown = false;
		for (int i = 0; i < 100 && !stone; i++)
		{
			Do("wait 0.1");
			stone = All<BulletController>().Length > 0;
		}
		// A warder placed in front of the catapult, at z 13.5, is one it can throw, which adds a
		// ThrowDebaff.
		Spawn(EEnemy.WARDER_1, -3f, 13.5f, 1000f, true);
		for (int i = 0; i < 100 && !thrown; i++)
		{
			Do("wait 0.1");
			thrown = All<ThrowDebaff>().Length > 0;
		}
		Assert.True(catapult.EscortEnemy != null && stone && thrown);
		foreach (Transform t in Generator.Instance.transform) UnityEngine.Object.Destroy(t.gameObject);
		Cover cover = (Cover)Spawn(EEnemy.COVER_1, -4.5f, 14.8f, 1000f);
		Do("wait 1");
		// After a second the cover has not moved along z.
		Assert.Equal(14.8f, cover.transform.position.z, 3);
		BasicEnemy warder = Spawn(EEnemy.WARDER_1, -4.5f, 14f, 1000f);
		Do("wait 0.1");
		Assert.Same(warder, cover.CollidedEnemy);
		// 60 damage out of 100 is enough to downgrade the shielded warder and detach its shield.
		Warder_2 shielded = (Warder_2)Spawn(EEnemy.WARDER_2, -3f, 20f, 100f);
		shielded.ReceiveDamage(60f);
		Assert.True(shielded.IsDowngrade);
		Assert.Null(shielded.Shield.transform.parent);
		Knight_3 rider = (Knight_3)Spawn(EEnemy.KNIGHT_3, 3f, 20f, 100f);
		rider.ReceiveDamage(60f);
		Knight_2 sneaker = (Knight_2)Spawn(EEnemy.KNIGHT_2, 1.5f, 20f, 100f);
		Assert.IsType<VariableMotion>(sneaker.State);
		sneaker.ReceiveDamage(60f);
		Do("wait 0.1");
		// Both knights drop to KNIGHT_1 after 60 of 100 damage; the rider's horse is no longer its
		// child.
		Assert.Equal(EEnemy.KNIGHT_1, rider.EnemyType);
		Assert.NotEqual(rider.transform, rider.Horse.parent);
		Assert.Equal(EEnemy.KNIGHT_1, sneaker.EnemyType);
		BasicEnemy wounded = Spawn(EEnemy.WARDER_1, -1.5f, 16f, 1000f, true);
		wounded.Health = 500f;
		Spawn(EEnemy.WIZARD_2, 0f, 16f, 1000f);
		Wizard wizard = (Wizard)Spawn(EEnemy.WIZARD_3, 4.5f, 10f, 1000f);
		Assert.IsType<Teleport>(wizard.State);
		Do("wait 5");
		// The WIZARD_2 spawned beside the wounded warder raised its health within 5 s.
		Assert.True(wounded.Health > 500f, "healed");
		Shaman shaman = (Shaman)Spawn(EEnemy.WIZARD_1, 1.5f, 14f, 1000f);
		float h = fence.Health;
		shaman.ReceiveDamage(5000f);
		// A shaman's death costs the fence exactly 10.
		Assert.Equal(h - 10f, fence.Health);
		Do("wait 1.2");
		Assert.True(shaman.IsDead);
		for (int i = 0; i < 60 && wizard.State.MovementType != EMovementType.ATTACK; i++) Do("wait 0.5");
		h = fence.Health;
		Do("wait 2");
		// The wizard hurts the fence while it is still farther than z 5, so it attacks from range.
		Assert.True(fence.Health < h && wizard.transform.position.z > 5f, "wizard");
		wizard.ReceiveDamage(5000f);
		Do("wait 4");
		// Unity's overloaded == treats a destroyed object as null.
		Assert.True(wizard == null);
	}

	[Fact]
	public void CatapultTakesOneWaitingEnemyAsItsNewEscort()
	{
		Battle(true);
		MainFence.Instance.MaxHealth = 100000f;
		MainFence.Instance.Health = 100000f;
		Catapult catapult = (Catapult)Spawn(EEnemy.CATAPULT_1, -3f, 14f, 1000f);
		BasicEnemy escort = Spawn(EEnemy.WARDER_1, -3f, 14.5f, 1000f, true);
		BasicEnemy[] waiting = { Spawn(EEnemy.WARDER_1, -3f, 13.5f, 1000f, true), Spawn(EEnemy.WARDER_1, -2.5f, 14f, 1000f, true),
			Spawn(EEnemy.WARDER_1, -3.5f, 14f, 1000f, true) };
		Assert.Same(escort, catapult.EscortEnemy);
		// The throw list keeps the order in which the waiting warders were spawned.
		Assert.Equal(waiting, catapult.EnemiesToThrow);
		escort.ReceiveDamage(5000f);
		Do("wait 0.04");
		// After the escort dies, the first waiting enemy becomes the escort and the second the one
		// being thrown, leaving only the third waiting.
		Assert.Same(waiting[0], catapult.EscortEnemy);
		Assert.Same(waiting[1], catapult.ThrowingEnemy);   // the new stand restarts the throws
		Assert.Equal(new[] { waiting[2] }, catapult.EnemiesToThrow);
	}

	[Fact]
	public void SneakerSneaksFirstAndItsHitsTellDeath()
	{
		Battle(true);
		Knight_2 sneaker = (Knight_2)Spawn(EEnemy.KNIGHT_2, 1.5f, 20f, 100f);
		Assert.True(((VariableMotion)sneaker.State).IsFirstMotion);
		Assert.Equal("Sneak", sneaker.PlayingAnimation);
		// ReceiveDamage returns whether the hit killed: 10 of 100 does not, 500 does.
		Assert.False(sneaker.ReceiveDamage(10f));
		Assert.True(sneaker.ReceiveDamage(500f));
		// Killed outright, the sneaker keeps its type instead of dropping to KNIGHT_1.
		Assert.Equal(EEnemy.KNIGHT_2, sneaker.EnemyType);
	}

	[Fact]
	public void ThirdArcherKilledAfterItsShotIsNoFastShooting()
	{
		Battle(true);
		BasicEnemy archer = Spawn(EEnemy.ARCHER_3, 0f, 10f, 1000f);
		// Waits up to 5 s for the archer's first shot before killing it.
		for (int i = 0; i < 50 && All<BulletController>().Length == 0; i++) Do("wait 0.1");
		archer.ReceiveDamage(5000f);
		Assert.True(archer.IsDead);
		// The fast-shooting achievement gains no points from this kill.
		Assert.Equal(0, IWAchivementManager.Instance.GetAchiveByID("achive_fastshooting").CurrentPoints);
	}

	[Fact]
	public void HealerAndShamanFollowTheirTargetAndPickAnewAfterAHit()
	{
		Battle(true);
		MainFence fence = MainFence.Instance;
		fence.MaxHealth = 100000f;
		fence.Health = 100000f;
		BasicEnemy far = Spawn(EEnemy.WARDER_1, -4.5f, 26f, 1000f, true);
		far.Health = 500f;
		Healer healer = (Healer)Spawn(EEnemy.WIZARD_2, 4.5f, 10f, 1000f);
		// Each wait loop is capped, so a healer that never reaches the phase ends in the assertion
		// instead of hanging.
		for (int i = 0; i < 300 && healer.Phase != Healer.EPhase.MOVE_TO; i++) Do("wait 0.1");
		// A 1-point hit in the MOVE_TO phase must still end with the far warder healed.
		healer.ReceiveDamage(1f);
		for (int i = 0; i < 300 && far.Health == 500f; i++) Do("wait 0.1");
		Assert.True(far.Health > 500f, "healed after a hit");
		// Everything is cleared between the three cases so no earlier healer or target takes part.
		foreach (Transform t in Generator.Instance.transform) UnityEngine.Object.Destroy(t.gameObject);
		healer = (Healer)Spawn(EEnemy.WIZARD_2, 3f, 24f, 1000f);
		for (int i = 0; i < 100 && healer.Phase != Healer.EPhase.SEARCH; i++) Do("wait 0.1");
		Vector3 p = healer.transform.position;
		// The new target is 5 units nearer the fence than the searching healer and is not held
		// still.
		BasicEnemy walker = Spawn(EEnemy.WARDER_1, p.x, p.z - 5f, 1000f);   // walks on to the fence once chosen
		walker.Health = 500f;
		for (int i = 0; i < 400 && walker.Health == 500f; i++) Do("wait 0.1");
		Assert.True(walker.Health > 500f, "healed on the move");
		foreach (Transform t in Generator.Instance.transform) UnityEngine.Object.Destroy(t.gameObject);
		walker = Spawn(EEnemy.WARDER_1, -3f, 26f, 1000f);
		Shaman shaman = (Shaman)Spawn(EEnemy.WIZARD_1, 3f, 24f, 1000f);
		// DebaffOnEnemy turns non-zero once the shaman's effect is on the walker.
		for (int i = 0; i < 400 && walker.DebaffOnEnemy == 0; i++) Do("wait 0.1");
		Assert.NotEqual(0, walker.DebaffOnEnemy);
		float h = fence.Health;
		shaman.ReceiveDamage(5000f);
		shaman.ReceiveDamage(5000f);
		// A second lethal hit on an already dead shaman costs the fence nothing more than the
		// first 10.
		Assert.Equal(h - 10f, fence.Health);
	}

	[Fact]
	public void BossesBrotherShieldLaneTeleportAndWaves()
	{
		Battle(true);
		Spawn(EEnemy.BOSS_3, -3f, 16f, 1000f);
		Do("wait 0.1");
		// BOSS_3 brings a second Boss_3, so two are active after one spawn.
		Assert.Equal(2, All<Boss_3>().Length);
		Boss_4 knight = (Boss_4)Spawn(EEnemy.BOSS_4, 3f, 16f, 1000f);
		// 600 then 1 damage on 1000 health downgrades the knight and detaches its shield.
		knight.ReceiveDamage(600f);
		knight.ReceiveDamage(1f);
		Assert.True(knight.IsDowngrade);
		Assert.Null(knight.Shield.transform.parent);
		Boss_1 boss = (Boss_1)Spawn(EEnemy.BOSS_1, 0f, 20f, 1000f);
		float x = boss.transform.position.x;
		// Seven 1-point hits make Boss_1 change its x within 2 s.
		for (int i = 0; i < 7; i++) boss.ReceiveDamage(1f);
		Do("wait 2");
		Assert.NotEqual(x, boss.transform.position.x);
		Boss_5 mage = (Boss_5)Spawn(EEnemy.BOSS_5, 1.5f, 20f, 100000f);
		// 1-point hits on 100000 health go on until the mage switches to Teleport, with at most
		// 100 tries.
		for (int i = 0; i < 100 && mage.State.MovementType != EMovementType.TELEPORT; i++) mage.ReceiveDamage(1f);
		Assert.IsType<Teleport>(mage.State);
		int n = Generator.Instance.transform.childCount;
		Spawn(EEnemy.BOSS_6, -1.5f, 20f, 100000f);
		Do("wait 1.5");
		// BOSS_6 adds more than itself to the generator within 1.5 s.
		Assert.True(Generator.Instance.transform.childCount > n + 1);
	}

	// Rules -------------------------------------------------------------------------------------

	[Fact]
	public void PerkChanceBandsFollowLevelsAndLocks()
	{
		Battle(true, UpgradeKey.FireArrow, 5, UpgradeKey.IceArrow, 2);
		// CriticalHit gets a level but is not marked unlocked, so it must never be drawn.
		Item(UpgradeKey.CriticalHit).CurrentLevel = 5;
		Dictionary<string, int> n = new Dictionary<string, int>();
		for (int i = 0; i < 6000; i++)
		{
			PerkParameters p = PerkSkillController.Instance.GetPerkByChance();
			string k = p == null ? "none" : p.ArrowName;
			n[k] = (n.ContainsKey(k) ? n[k] : 0) + 1;
		}
		// Level 5 fire is drawn at 100/6 %, so about 1000 of 6000 draws.
		Assert.InRange(n["ArrowFire"], 850, 1150);   // 100/6 %
		// Level 2 ice is drawn at 2/5 of that, about 400.
		Assert.InRange(n["ArrowIce"], 280, 520);     // 2/5 of 100/6 %
		Assert.False(n.ContainsKey("ArrowCriticalHit"));
		// Only fire, ice or no perk may come out, so the three counts sum to all 6000 draws.
		Assert.Equal(6000, n["ArrowFire"] + n["ArrowIce"] + n["none"]);
	}

	[Fact]
	public void ArrowDamageCoefficients()
	{
		Battle(true, UpgradeKey.CriticalHit, 3, UpgradeKey.ExplosiveArrow, 2, UpgradeKey.FireArrow, 4, UpgradeKey.IceArrow, 5, UpgradeKey.TwoArrows, 2,
			UpgradeKey.BonusAgainstArchers, 5);
		// Damage expected here is force × arrow coefficient × 0.6 with TwoArrows bought × armor
		// factor × (1 + hero level / 100).
		float force = Hero.Instance.Stats.Force, level = 1f + Hero.Instance.Stats.Level * 0.01f, two = 0.6f;
		BasicEnemy e = Spawn(EEnemy.WARDER_1, 0f, 14f, 10000f);
		// Armor 25 gives 100/125 = 0.8 of the damage.
		float armor = 100f / (100f + e.Armor);
		Hit("ArrowCriticalHit", e);
		// The critical hit at level 3 deals 2.3 times force; with force 10, armor 0 and level 0
		// that is 10 × 2.3 × 0.6 = 13.8.
		Assert.Equal(10000f - force * 2.3f * two * armor * level, e.Health, 1);
		float h = e.Health;
		Hit("ArrowFire", e);
		FireDebaff fire = e.GetComponent<FireDebaff>();
		Assert.Equal(2f, fire.DebaffTime, 1);
		// The fire debuff lasts 2 s and burns for half the force, reduced by armor and raised by
		// level.
		Assert.Equal(force * 0.5f * armor * level, fire.Damage, 2);
		Assert.Equal(h - force * two * armor * level, e.Health, 1);
		BasicEnemy next = Spawn(EEnemy.WARDER_1, 1f, 14f, 10000f);
		h = e.Health;
		Hit("ArrowExplosive", e);
		Assert.Equal(h - force * 0.7f * two * armor * level, e.Health, 1);
		// The splash on the warder 1 unit away is 0.35 of force and uses that enemy's own armor.
		Assert.Equal(10000f - force * 0.35f * two * 100f / (100f + next.Armor) * level, next.Health, 1);
		Hit("ArrowIce", next);
		Assert.Equal(0.5f, next.GetComponent<FrozenDebaff>().FrozenCoeff, 3);
		Hit("ArrowPoisonous", next);
		// The poison damage takes no armor factor.
		Assert.Equal(force * 0.2f * level, next.GetComponent<PoisonDebaff>().Damage, 2);
		BasicEnemy archer = Spawn(EEnemy.ARCHER_1, -3f, 14f, 100000f, true);
		List<float> burns = new List<float>(), slows = new List<float>();
		// Thirty fire and ice hits on an archer, each debuff ended before the next, so every hit
		// adds a fresh one.
		for (int i = 0; i < 30; i++)
		{
			Hit("ArrowFire", archer);
			FireDebaff f = archer.GetComponent<FireDebaff>();
			burns.Add(f.DebaffTime);
			f.EndDebaff();
			Hit("ArrowIce", archer);
			FrozenDebaff ice = archer.GetComponent<FrozenDebaff>();
			slows.Add(ice.FrozenCoeff);
			ice.EndDebaff();
		}
		// Both the doubled and the plain burn turn up, so the bonus against archers applies only
		// on some hits.
		Assert.Contains(burns, b => b > 3.9f);   // the bonus doubles the burn on archers
		Assert.Contains(burns, b => b > 1.9f && b < 2.1f);
		Assert.Contains(slows, c => c > 0.24f && c < 0.26f);   // and halves their speed once more
		Assert.Contains(slows, c => c > 0.49f && c < 0.51f);
	}

	[Fact]
	public void AnOrdinaryArrowThatMeetsTwoEnemiesDamagesOneAThroughShotBoth()
	{
		Battle(true);
		BasicEnemy e = Spawn(EEnemy.WARDER_1, 0f, 14f, 1000f, true), other = Spawn(EEnemy.WARDER_1, 0f, 14f, 1000f, true);
		Hit("ArrowSimple", e);
		// A simple arrow meeting two warders at the same spot damages exactly one of them.
		Assert.Equal(1, new[] { e, other }.Count(x => x.Health < 1000f));
		float h = e.Health, otherHealth = other.Health;
		Hit("ArrowThroughShot", e);   // goes on through both
		Assert.True(e.Health < h && other.Health < otherHealth);
	}

	[Fact]
	public void AnEnemyKilledAndThenStunnedByALethalForceArrowIsRemoved()
	{
		Battle(true, UpgradeKey.Lethalforce, 5, UpgradeKey.StunShot, 5);
		List<BasicEnemy> killed = new List<BasicEnemy>();
		for (int i = 0; i < 20; i++)
		{
			BasicEnemy e = Spawn(EEnemy.WARDER_1, 0f, 14f, 1f, true);
			Hit("ArrowLethalForce", e, 2);   // the first kills, the second meets the body on the same frame
			killed.Add(e);
		}
		Do("wait 5");
		// After 5 s every enemy hit twice on one frame with 1 health must be destroyed, not left
		// behind stunned.
		Assert.All(killed, e => Assert.True(e == null));
	}

	[Fact]
	public void DebuffsTickSlowPushAndEnd()
	{
		Battle(true);
		BasicEnemy e = Spawn(EEnemy.WARDER_1, 0f, 14f, 1000f);
		float speed = e.MovingSpeed;
		BasicDebaff poison = e.AddDebaff(EDebaff.POISON);
		poison.Damage = 10f;
		Do("wait 1");
		// Poison of 10 per second takes about 10 in one second, so health lands between 988 and
		// 992.
		Assert.InRange(e.Health, 988f, 992f);
		poison.EndDebaff();
		float z = e.transform.position.z;
		e.AddDebaff(EDebaff.STUN);
		((PushDebaff)e.AddDebaff(EDebaff.PUSH)).PushDistance = 1f;
		Assert.True(e.IsStun);
		Do("wait 0.6");
		// A push with PushDistance 1 moves the stunned enemy 2 along z within 0.6 s, and the push
		// ends by then.
		Assert.Equal(z + 2f, e.transform.position.z, 2);
		Assert.False(e.IsHasDebaff(EDebaff.PUSH));
		Do("wait 1.5");
		// The stun ends within 2.1 s and the state starts working again.
		Assert.False(e.IsStun);
		Assert.True(e.State.Working);
		((FrozenDebaff)e.AddDebaff(EDebaff.FROZEN)).FrozenCoeff = 0.5f;
		// FrozenCoeff 0.5 halves the state's moving speed until the frozen debuff ends, within 4.1
		// s.
		Assert.Equal(speed * 0.5f, e.State.MovingSpeed, 2);
		Do("wait 4.1");
		Assert.False(e.IsHasDebaff(EDebaff.FROZEN));
		Assert.Equal(speed, e.State.MovingSpeed, 2);
		float damage = e.Damage;
		e.AddDebaff(EDebaff.EXTRA_DAMAGE);
		// EXTRA_DAMAGE doubles Damage and adds a child named BaffOnEnemy.
		Assert.Equal(damage * 2f, e.Damage);
		Assert.Contains(e.transform.Cast<Transform>(), c => c.name.StartsWith("BaffOnEnemy"));
		Do("wait 5.1");
		Assert.Equal(damage, e.Damage);
		// When it ends, within 5.1 s, damage and the DebaffOnEnemy count return to their old
		// values.
		Assert.Equal(0, e.DebaffOnEnemy);
	}

	[Fact]
	public void MagicRadiusDamageAndBossPush()
	{
		Battle(true, UpgradeKey.Meteorite, 1, UpgradeKey.Wave, 1);
		MagicSkillController magic = MagicSkillController.Instance;
		BasicEnemy inside = Spawn(EEnemy.WARDER_1, 3.5f, 12f, 1000f), outside = Spawn(EEnemy.WARDER_1, -4.5f, 12f, 1000f);
		BasicEnemy boss = Spawn(EEnemy.BOSS_2, 0f, 13f, 1000f);
		magic.ActivateMagic(UpgradeKey.Meteorite);
		Do("wait 0.1");
		// The meteorite lands at x 0, z 12: the warder at x 3.5 is inside its radius, the one at x
		// -4.5 outside.
		magic.UseMagic(new Vector3(0f, -1f, 12f));
		Do("wait 0.1");
		float z = boss.transform.position.z;
		Do("wait 1");
		// Inside, the meteorite deals 50 × 1.2 = 60 and stuns.
		Assert.Equal(1000f - 50f * 1.2f, inside.Health, 1);
		Assert.True(inside.IsStun);
		Assert.Equal(1000f, outside.Health);
		// The boss is pushed back more than 1 along z instead.
		Assert.True(boss.transform.position.z > z + 1f);
		magic.ActivateMagic(UpgradeKey.Wave);
		Press(outside.transform.position);
		Do("release");
		Do("wait 0.1");
		// Wave, cast by a press on the outside warder, both damages and pushes it.
		Assert.True(outside.Health < 1000f && outside.IsHasDebaff(EDebaff.PUSH));
	}

	[Fact]
	public void FortSlowAndBlockFigures()
	{
		Battle(true, UpgradeKey.Lava, 5, UpgradeKey.Masonry, 5, UpgradeKey.Wall, 2);
		MainFence fence = MainFence.Instance;
		BasicEnemy e = Spawn(EEnemy.WARDER_1, 0f, 7f, 1000f);
		float speed = e.MovingSpeed, wait = e.TimeToAttack;
		for (int i = 0; i < 40 && !e.IsHasDebaff(EDebaff.LAVA); i++) Do("wait 0.05");
		LavaDebaff lava = e.GetComponent<LavaDebaff>();
		// Level 5 lava slows by 0.7 and deals 2.5 on contact.
		Assert.Equal(0.7f, lava.speedCoef, 3);
		Assert.Equal(1000f - 2.5f, e.Health, 2);
		Assert.Equal(speed * 0.7f, e.MovingSpeed, 2);
		Assert.Equal(wait / 0.7f, e.TimeToAttack, 2);
		fence.MaxHealth = 100000f;
		fence.Health = 100000f;
		int blocked = 0;
		// 2000 one-point hits on the fence; a hit that leaves health unchanged was blocked.
		for (int i = 0; i < 2000; i++)
		{
			float h = fence.Health;
			fence.ReceiveDamage(1f);
			if (fence.Health == h) blocked++;
		}
		// A 25 % block chance gives about 500 blocked hits; 420 to 580 is allowed.
		Assert.InRange(blocked, 420, 580);  // 25%
	}
}
