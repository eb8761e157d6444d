/*
 * Buff that multiplies the enemy's Damage by Coeff (2 by default) for a duration of 5 and attaches
 * a marker object. EndDebaff divides Damage by the same Coeff and removes the marker.
 */
using UnityEngine;

public class ExtraDamage : BasicDebaff
{
    public GameObject Baff;
    public float Coeff=2;

    public override void Init(BasicEnemy _enemy)
    {
        base.Init(_enemy);
        DebaffType = EDebaff.EXTRA_DAMAGE;
        DebaffTick = -1f;
        DebaffTime = 5;
        Enemy.Damage *= Coeff;

        Baff = (GameObject)Instantiate(Resources.Load("BaffOnEnemy", typeof (GameObject)));
        Baff.transform.parent = Enemy.transform;
        Baff.transform.localPosition = Vector3.zero;

    }

    public override void EndDebaff()
    {
        base.EndDebaff();
        Enemy.Damage /= Coeff;
        Destroy(Baff);
    }

}
