/*
 * Poison effect with a tick value of 0.1 and a Damage of 0.1, which BasicEnemy.DebaffTick applies
 * in full on each POISON tick. Infecting adds poison to every non-MAIN BasicEnemy within radius 3,
 * other than itself, and marks this effect as a carrier. A carrier repeats that spread on every
 * Tick. Infected enemies do not become carriers unless Infecting is called on them. AddDebaff's
 * flag check keeps an enemy that is already poisoned from getting a second component.
 */
using UnityEngine;

public class PoisonDebaff : BasicDebaff
{
    public bool Carrier;
    public override void Init(BasicEnemy _enemy)
    {
        base.Init(_enemy);
        DebaffType = EDebaff.POISON;
        DeltaTick = DebaffTick = 0.1f;
        DebaffTime = -1f;
        Damage = 0.1f;
    }

    public void Infecting()
    {
        Collider[] _cols = Physics.OverlapSphere(transform.position, 3);
        foreach (Collider _col in _cols)
        {
            if (_col != Enemy.collider)
            {
                BasicEnemy _enemy = _col.GetComponent<BasicEnemy>();
                if (_enemy && _enemy.EnemyType != EEnemy.MAIN)
                {
                    _enemy.AddDebaff(EDebaff.POISON);
                }
            }
        }
        Carrier = true;
    }


    public override void Tick()
    {
        if (Carrier)
        {
            Collider[] _cols = Physics.OverlapSphere(transform.position, 3);
            foreach (Collider _col in _cols)
            {
                if (_col != Enemy.collider)
                {
                    BasicEnemy _enemy = _col.GetComponent<BasicEnemy>();
                    if (_enemy && _enemy.EnemyType != EEnemy.MAIN)
                    {
                        _enemy.AddDebaff(EDebaff.POISON);
                    }
                }
            }
        }

        base.Tick();
    }
}
