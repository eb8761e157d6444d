/*
 * Fire effect; the tick values of 0.1 are set before base.Init runs.
 */
using UnityEngine;

public class FireDebaff : BasicDebaff
{
    public override void Init(BasicEnemy _enemy)
    {
        DebaffType = EDebaff.FIRE;
        DeltaTick = DebaffTick= 0.1f;
        base.Init(_enemy);
    }


   
}
