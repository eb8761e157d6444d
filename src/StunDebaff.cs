/*
 * Stun lasting 2 that halts the state, stops the animation and sets IsStun, which makes
 * PlayAnimation ignore requests.
 */
using UnityEngine;

public class StunDebaff : BasicDebaff
{

    public override void Init(BasicEnemy _enemy)
    {
        base.Init(_enemy);

        DebaffType = EDebaff.STUN;
        DebaffTick = -1f;
        DebaffTime = 2;
        Damage = 0;
        Enemy.State.Working = false;
        Enemy.IsStun = true;
        Enemy.EnemyAnimation.Stop();
    }

   


    public override void EndDebaff()
    {
        // The stun flags are cleared before StartAnimation, because PlayAnimation refuses to play
        // while IsStun is set.
        DebaffTime = -1f;
        Enemy.IsStun = false;
        Enemy.State.Working = true;
        Enemy.State.StartAnimation();
        base.EndDebaff();
    }
}
