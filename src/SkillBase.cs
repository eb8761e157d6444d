/*
 * Defines spell effects built on SkillBase. Its Start sets the enemy layer mask and plays the
 * hero's magic animation, and its DeliverDamage scales basicDamage1 by the upgrade level. Each
 * subclass calls base.Start and then stores its upgrade item in TypeOfMagic, which DeliverDamage
 * reads, so damage must not run before that assignment. IceStrom hits and freezes every enemy in a
 * wide sphere at once, and Tsunami and Wave damage and push each enemy they touch once.
 * Apocalypse, Lightning and Thunder damage enemies within radius after a short delay.
 */
using UnityEngine;
using System.Collections.Generic;

public class IceStrom : SkillBase
{
    public List<BasicEnemy> HitEnemies;

    protected override void Start ()
    {
        base.Start();
        TypeOfMagic = Upgrades.UpgradesStorage.Instance.GetItem(Upgrades.UpgradeKey.Billow);

        HitEnemies = new List<BasicEnemy>();

        // Uses radius 100 around the spell with only the Enemy layer mask; colliders without a
        // BasicEnemy are skipped.
        new List<Collider>(Physics.OverlapSphere(this.transform.position, 100f,enemyLayer)).
            ForEach(p => {
            BasicEnemy ec = (p.gameObject.GetComponent<BasicEnemy>());
            if (ec != null)
            {
                DeliverDamage(ec);
                HitEnemies.Add(ec);
                ec.AddDebaff(EDebaff.FROZEN);
            }
        }
        );
    }
}

public class Tsunami : SkillBase
{

    public List<BasicEnemy> HitEnemies;
    protected override void Start()
    {
        base.Start();
        TypeOfMagic = Upgrades.UpgradesStorage.Instance.GetItem(Upgrades.UpgradeKey.Tsunami);

        HitEnemies = new List<BasicEnemy>();
    }
   

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Enemy")
        {
            BasicEnemy ec = col.GetComponent<BasicEnemy>();

            // HitEnemies stops an enemy whose trigger is entered again from being damaged and
            // pushed twice.
            if (!HitEnemies.Contains(ec))
            {
                // AddDebaff's result is cast to PushDebaff, so for PUSH it must return that type.
                DeliverDamage(ec);
                ((PushDebaff)ec.AddDebaff(EDebaff.PUSH)).PushToOtherSide();
                HitEnemies.Add(ec);
            }
        }
    }

    public void SelfDestroy()
    {
        GameObject.Destroy(this.gameObject);
    }
}


public class Wave : SkillBase
{

    public List<BasicEnemy> HitEnemies;
    protected override void Start()
    {
        base.Start();
        TypeOfMagic = Upgrades.UpgradesStorage.Instance.GetItem(Upgrades.UpgradeKey.Wave);
        HitEnemies = new List<BasicEnemy>();
    }


    void OnTriggerEnter(Collider col)
    {
        Debug.Log(col.name);
        if (col.tag == "Enemy")
        {
            BasicEnemy ec = col.GetComponent<BasicEnemy>();
            if( ec == null){
                return;
            }

            if (!HitEnemies.Contains(ec))
            {
                DeliverDamage(ec);
                PushDebaff p = (PushDebaff)ec.AddDebaff(EDebaff.PUSH);
                p.PushToOtherSide();
                HitEnemies.Add(ec);
            }
        }
    }

    public void SelfDestroy()
    {
        GameObject.Destroy(this.gameObject);
    }
}



public class Apocalypse : SkillBase
{
    [SerializeField]
    private float radius = 10f;

    protected override void Start()
    {
        base.Start();
        TypeOfMagic = Upgrades.UpgradesStorage.Instance.GetItem(Upgrades.UpgradeKey.AcidStorm);

        // Invoked by method name, so renaming Tidish stops the damage; the half-second delay
        // starts after base.Start.
        Invoke("Tidish", 0.5f);
    }

    public void Tidish()
    {
        new List<Collider>(Physics.OverlapSphere(this.transform.position, radius,enemyLayer)).
            ForEach(p => {
                BasicEnemy ec = (p.gameObject.GetComponent<BasicEnemy>());
                if (ec != null)
                {
                    DeliverDamage(ec);
                }
            }
        );
    }
}

public class Lightning : SkillBase
{
    [SerializeField]
    private float radius = 10f;

    protected override void Start()
    {
        base.Start();
        TypeOfMagic = Upgrades.UpgradesStorage.Instance.GetItem(Upgrades.UpgradeKey.ThunderStorm);

        // Same delayed pattern, firing after 0.3 s.
        Invoke("Tidish", 0.3f);
    }

    public void Tidish()
    {
        new List<Collider>(Physics.OverlapSphere(this.transform.position, radius,enemyLayer)).
            ForEach(p => {
                BasicEnemy ec = (p.gameObject.GetComponent<BasicEnemy>());
                if (ec != null)
                {
                    DeliverDamage(ec);
                }
            }
        );
    }
}


public class Thunder : SkillBase
{

    [SerializeField]
    private float radius = 10f;

    protected override void Start()
    {
        base.Start();
        TypeOfMagic = Upgrades.UpgradesStorage.Instance.GetItem(Upgrades.UpgradeKey.FireStorm);

        Invoke("Tidish", 0.5f);
    }

    public void Tidish()
    {
        new List<Collider>(Physics.OverlapSphere(this.transform.position, radius,enemyLayer)).
            ForEach(p => {
                BasicEnemy ec = (p.gameObject.GetComponent<BasicEnemy>());
                if (ec != null)
                {
                    DeliverDamage(ec);
                }
            }
        );
    }
}


public class SkillBase : MonoBehaviour {
    protected Upgrades.UpgradeItem TypeOfMagic;
    protected int enemyLayer;
    [SerializeField]
    protected float basicDamage1 = 50f;

    protected virtual void Start()
    {
        // NameToLayer gives a layer index, and shifting 1 by it makes the single-layer bit mask
        // that OverlapSphere takes; layer 8 gives 256.
        enemyLayer = 1 << LayerMask.NameToLayer("Enemy");
        Hero.Instance.animation.CrossFade("magic",0.2f);
    }

    protected virtual void DeliverDamage(BasicEnemy ec)
    {
        if (ec != null)
        {
            // With basicDamage1 at 50 and an upgrade value of 0.5, damage is 75; CurrentLevel must
            // be a valid index into upgradesValues.
            float damage = basicDamage1 * (1 + TypeOfMagic.upgradesValues[TypeOfMagic.CurrentLevel]);

            // Achievements are counted before the damage is applied whenever this hit is expected
            // to kill, that is, when health is at or below the damage.
            if (ec.Health <= damage)
            {
                IWAchivementManager.Instance.UpdateAchive("achive_tactic", 1);
                IWAchivementManager.Instance.UpdateAchive("achive_strategy", 1);
            }

            if (ec.IsBoss)
            {
                // Bosses also get ReceiveMagicDamage, so a boss enemy must implement
                // IBossBehaviour for this cast; the regular ReceiveDamage still follows.
                IBossBehaviour boss = (IBossBehaviour)ec;
                boss.ReceiveMagicDamage(ec);
            }
            ec.ReceiveDamage(damage, true);
        }
    }
}
