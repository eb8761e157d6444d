/*
 * Upgrade categories, keys naming each single upgrade, and a selection-state constant.
 */
using System;

namespace Upgrades
{
	[Serializable]
	public enum UpgradeType
	{
		MAGIC,
		FORT,
		PERK,
		CLOTHES,
		HERO
	}

	[Serializable]
	public enum UpgradeKey
	{
		/// <summary>
		/// Values are implicit from zero, so inserting or reordering keys shifts the numbers of
		/// later ones and breaks data saved as integers.
		/// </summary>
		ManaRegen,
		Fireball,
		Meteorite,
		Inferno,
		Wave,
		Tsunami,
		Billow,
		ThunderStorm,
		FireStorm,
		AcidStorm,
		Wall,
		Moat,
		Mines,
		Masonry,
		Lava,
		BonusAgainstInfantry,
		BonusAgainstArchers,
		FireArrow,
		IceArrow,
		PoisonousArrow,
		Infection,
		TwoArrows,
		Burner,
		ExplosiveArrow,
		AccurateHit,
		CriticalHit,
		DamagelessShot,
		ThroughShot,
		Lethalforce,
		StunShot,
		ArrowRate,
		ArrowTensionForce,
		ShotThrough,
		LessDamage,
		ProtectedHull,
		Health,
	}

	public static class EItemSelectionState
	{
		/// <summary>
		/// A plain int constant, so it compares directly with stored integer states.
		/// </summary>
		public const int SELECTED = 1;
	}
}
