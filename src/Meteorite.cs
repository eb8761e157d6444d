/*
 * Skill that, in Tidish, burns and stuns each BasicEnemy found by a sphere of default radius 4 on
 * enemyLayer, then calls DeliverDamage. The object is left in place.
 */
using System.Collections.Generic;
using UnityEngine;
using Upgrades;

public class Meteorite : SkillBase
{
    [SerializeField] private float radius = 4f;

	// Use this for initialization
	protected override void Start()
	{
	    base.Start();
	    TypeOfMagic = UpgradesStorage.Instance.GetItem(UpgradeKey.Meteorite);
        animation.Play();
	}

    private void Tidish()
    {
        float damageBase = Hero.Instance.Stats.Force;
        float levelModifier = 1f + GlobalVariables.HeroLevel * 0.1f;
        List<Collider> cols = new List<Collider>(Physics.OverlapSphere(transform.position, radius, enemyLayer));
        cols.ForEach(p => {
            BasicEnemy be = p.gameObject.GetComponent<BasicEnemy>();
            if (be != null)
            {
                // Fire damage scales with armor as 100 / (100 + armor), so an armor of 100 halves
                // it.
                be.AddDebaff(EDebaff.FIRE).Damage = damageBase * 0.1f * 100f / (100f + be.Armor) * levelModifier;
                be.AddDebaff(EDebaff.STUN);
                DeliverDamage(be);
            }
        });
    }
}
