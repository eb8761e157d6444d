/*
 * Knocks the enemy along +z by interpolating between two points. Enemies flagged SHLEM, and
 * CATAPULT_1 types, end and remove the effect at once.
 */
using UnityEngine;

public class PushDebaff : BasicDebaff
{
    private Vector3 StartPoint, EndPoint;

    
    /// <summary>
    /// The end point lies 2 * value ahead on z.
    /// </summary>
    public float PushDistance
    {
        set
        {
            StartPoint = transform.position;
            EndPoint = StartPoint + new Vector3(0, 0, value*2);
        }
    }

    public override void Init(BasicEnemy _enemy)
    {
        base.Init(_enemy);
        DebaffType = EDebaff.PUSH;
        if ((_enemy.DebaffOnEnemy & (int)EDebaff.SHLEM) == (int)EDebaff.SHLEM)
        {
            EndDebaff();
            // Unity defers Destroy, so the rest of Init still runs this call.
            Destroy(this);
        }
        if (_enemy.EnemyType == EEnemy.CATAPULT_1)
        {
            EndDebaff();
            Destroy(this);
        }
        DebaffTick = -1f;
        DebaffTime = 5;
        Damage = 0;

    }

    public void PushToOtherSide()
    {
        // Passing half the gap puts the end point exactly at ZPoint: z 10 and ZPoint 30 give 10,
        // and the end z is 30.
        PushDistance = (Generator.Instance.ZPoint - transform.position.z)/2;
    }

    public override void Update()
    {
        if (!IsWorking)
        {
            return;
        }
        if (Enemy.IsDead)
        {
            Destroy(this);
        } 
        if (DebaffTime > -1)
        {
            // Progress runs at ten times real time, so with DebaffTime 5 the move takes 0.5 s.
            DeltaTick += Time.deltaTime * 10f;
            transform.position = Vector3.Lerp(StartPoint, EndPoint, DeltaTick/DebaffTime);
            if (DeltaTick >= DebaffTime)
            {
                EndDebaff();
                Destroy(this);
            }
        }
    }

  

}
