/*
 * Inspector settings for a magic skill: mana costs, cooldown, object and mark names, and radius.
 */
using UnityEngine;

[System.Serializable]
public class MagicSkillParameters : SkillParametersBase {
    public int[] manaCost;
    public float cooldownTime;
    public string magicObjectName;
    public string magicMarkName;
    public float radius = 1;
}
