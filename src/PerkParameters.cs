/*
 * Serializable record that ties an upgrade key to an arrow name and a generation type.
 * PerkSkillController finds records by key and filters them by generation type.
 */
using UnityEngine;

[System.Serializable]
public class PerkParameters {

	[SerializeField]
	private Upgrades.UpgradeKey perkKey;
	[SerializeField]
	private string arrowName;
	[SerializeField]
	private PerkGenerateType perkGenerateType;

	public Upgrades.UpgradeKey PerkKey
	{
		get { return perkKey; }
		set { perkKey = value; }
	}

	public string ArrowName
	{
		get { return arrowName; }
		set { arrowName = value; }
	}

	public PerkGenerateType PerkGenerateType
	{
		get { return perkGenerateType; }
		set { perkGenerateType = value; }
	}
}
