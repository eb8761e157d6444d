/*
 * Base skill settings that hold the upgrade key tied to a skill.
 */
using UnityEngine;

[System.Serializable]
public class SkillParametersBase {
	public Upgrades.UpgradeKey key;
}
