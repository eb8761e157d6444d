/*
 * Moves the enemy from StartPoint to EndPoint, which callers set, at ten times real time; with
 * DebaffTime 3 the move takes 0.3 s.
 */
using UnityEngine;

public class ThrowDebaff : BasicDebaff
{
    public Vector3 StartPoint, EndPoint;

    public override void Init(BasicEnemy _enemy)
    {
        base.Init(_enemy);

        DebaffType = EDebaff.THROW;
        DebaffTick = -1f;
        DebaffTime = 3;
        Damage = 0;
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
            DeltaTick += Time.deltaTime * 10f;
            // Vector3.Lerp clamps t to 0..1, so the last frame lands exactly on EndPoint.
            transform.position = Vector3.Lerp(StartPoint, EndPoint, DeltaTick / DebaffTime);
            if (DeltaTick >= DebaffTime)
            {
                EndDebaff();
                Destroy(this);
            }
        }
    }

    /// <summary>
    /// A surviving enemy returns to its base movement type once the throw ends.
    /// </summary>
    public override void EndDebaff()
    {
        base.EndDebaff();
        if (Enemy.IsDead)
        {
            return;
        }
        Enemy.ChangeMovementType(Enemy.BasicMovementType);
    }
}
