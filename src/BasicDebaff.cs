/*
 * A timed debuff on an enemy: once Init runs, Update counts down the tick interval and total
 * duration, dealing damage each tick and removing itself at expiry.
 */
using UnityEngine;

public class BasicDebaff : MonoBehaviour
{
    public BasicEnemy Enemy;
    public EDebaff DebaffType;

    public float DebaffTime;
    public float DebaffTick;
    public float DeltaTick;

    public float Damage;

    public bool IsWorking;

    public virtual void Init(BasicEnemy _enemy)
    {
        Enemy = _enemy;
        IsWorking = true;
    }

    public virtual void EndDebaff()
    {
        // XOR flips this type's bit in the enemy's flags, clearing it when set.
        Enemy.DebaffOnEnemy ^= (int) DebaffType;
        Destroy(this);
    }

    public virtual void Tick()
    {
        // Damage is a rate: Damage 10 with DebaffTick 0.5 deals 5 every half second.
        Enemy.ReceiveDamage(Damage*DebaffTick, false);
    }

    public virtual void Update()
    {
        if (!IsWorking)
            return;

        if (Enemy.IsDead)
        {
            Destroy(this);
            return;
        }

        // A value of -1 disables ticking; likewise DebaffTime -1 never expires.
        if (DebaffTick > -1)
        {
            DeltaTick -= Time.deltaTime;

            if (DeltaTick <= 0)
            {
                DeltaTick = DebaffTick;
                Tick();
            }
        }

        if (DebaffTime > -1)
        {
            DebaffTime -= Time.deltaTime;

            if(DebaffTime <= 0)
            {
                EndDebaff();
            }
        }

    }
}
