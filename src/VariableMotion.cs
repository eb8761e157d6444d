/*
 * Walks an enemy toward z = 0 at its starting x and y, switching between two speed phases on a
 * timer. Phase lengths and speed multipliers come from the enemy type's database entry. Moving
 * completes within 0.1 of the target.
 */
using UnityEngine;

/// <summary>
/// VariableMotion movement
/// </summary>
public class VariableMotion : BasicMovement
{
    public float DeltaTime;
    /// <summary>
    /// Every assignment, including the constructor's, calls the enemy's matching motion method even
    /// when the value is unchanged.
    /// </summary>
    public bool IsFirstMotion {
        get
        {
            return _isFirst;
        }
        set
        {
            if (value)
                Enemy.ToFirstMotion();
            else
                Enemy.ToSecondMotion();
            _isFirst = value;
        }
    }
    public float TimeToFirstMotion = 2.0f;
    public float FirstMotionCoeff = 0.5f;
    public float TimeToSecondMotion = 1.0f;
    public float SecondMotionCoeff = 2.0f;

	private bool _isFirst = true;

    public VariableMotion(BasicEnemy _root) : base(_root)
    {
        MovementType = EMovementType.VARIABLE_MOTION;

        var entityDB = DBManager.Instance[Enemy.EnemyType.ToString()];

        entityDB.GetValue("FirstMotionCoeff", out FirstMotionCoeff, 0.5f);
        entityDB.GetValue("TimeToFirstMotion", out TimeToFirstMotion, 2.0f);
        entityDB.GetValue("SecondMotionCoeff", out SecondMotionCoeff, 2.0f);
        entityDB.GetValue("TimeToSecondMotion", out  TimeToSecondMotion, 1.0f);
        
        Target = new Vector3(_transform.position.x, _transform.position.y, 0);

        _transform.LookAt(Target);

        IsFirstMotion = true;
    }

    public override void Update()
    {
        DeltaTime += Time.deltaTime;
        // The switch happens before this frame's step, so the frame that ends a phase still moves
        // at that phase's speed. With the defaults and MovingSpeed 4, the enemy moves at 2 units/s
        // for 2 s, then at 8 units/s for 1 s.
        if(IsFirstMotion)
        {
            if(DeltaTime >= TimeToFirstMotion)
            {
                DeltaTime = 0;
                IsFirstMotion = !IsFirstMotion;
            }
            _transform.position = Vector3.MoveTowards(_transform.position, Target, MovingSpeed * Time.deltaTime * FirstMotionCoeff);
        }
        else
        {
            if (DeltaTime >= TimeToSecondMotion)
            {
                DeltaTime = 0;
				IsFirstMotion = !IsFirstMotion;
            }
            _transform.position = Vector3.MoveTowards(_transform.position, Target, MovingSpeed * Time.deltaTime * SecondMotionCoeff);
        }

		if(Vector3.Distance(_transform.position, Target) < 0.1f)
			OnCompleteMoving();
    }
}
