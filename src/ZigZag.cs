/*
 * Sends an enemy toward lower z in diagonal hops between lanes spaced 1.5 apart, from x = -4.5 to
 * 4.5. Update moves it toward each target and asks GetNewTargetPosition for the next one.
 */
using UnityEngine;

/// <summary>
/// ZigZag movement on vertical
/// </summary>
public class Zigzag : BasicMovement
{
    public Zigzag(BasicEnemy _root) : base(_root)
    {
        MovementType = EMovementType.ZIGZAG;
        Working = true;

        Target = GetNewTargetPosition();
        _transform.LookAt(Target);
        
        prevZ = _transform.position.z;
        if (Enemy.EnemyAnimation)
        {
            // Samples the Walk clip at a random time within its first second before playing, so
            // the pose starts from that offset.
            Enemy.EnemyAnimation["Walk"].time = UnityEngine.Random.Range(0.0f, 1.0f);
            Enemy.EnemyAnimation["Walk"].enabled = true;
            Enemy.EnemyAnimation.Sample();
            Enemy.EnemyAnimation["Walk"].enabled = false;
            Enemy.PlayAnimation("Walk");
        }
    }

    float prevZ;

    public override void Update()
    {
        if (!Working)
        {
            return;
        }
        if (Enemy.PlayingAnimation.Equals("Idle"))
        {
            Enemy.PlayAnimation("Walk");
        }

        _transform.position = Vector3.MoveTowards(_transform.position, Target, MovingSpeed * Time.deltaTime);

        // If z rose since the last frame, the target's z is raised by the same amount.
        if (_transform.position.z - prevZ > 0 )
        {
            Target = new Vector3(Target.x, Target.y, Target.z - (prevZ - _transform.position.z));
            _transform.LookAt(Target);
        }

        prevZ = _transform.position.z;

        // A new target is also chosen when the target lies at a greater z than the enemy.
        if(_transform.position.Equals(Target) || Target.z > prevZ)
        {
            Target = GetNewTargetPosition();
            _transform.LookAt(Target);
        }
    }

    private Vector3 GetNewTargetPosition()
    {
        int side;
        int shift = 0;
        // Edges are found by exact float equality: the left edge hops right, the right edge hops
        // left, and elsewhere the side is random.
        if (_transform.position.x.Equals(-3 * 1.5f))
        {
            side = 1;
        }
        else
            if (_transform.position.x.Equals(3 * 1.5f))
            {
                side = 0;
            }
            else
            {
                side = UnityEngine.Random.Range(0, 2);
            }      
        shift = 0;
        int currentX = (int)(_transform.position.x / 1.5f);
        switch (side)
        {
            case 0:
                // The int Random.Range excludes its upper bound, so from lane 1 (x = 1.5) this
                // lands on lanes 0 to -3.
                shift = -UnityEngine.Random.Range(1, 3 + currentX + 1);
                break;
            case 1:
                shift = UnityEngine.Random.Range(1, 3 - currentX + 1);
                break;
        }
        // Depth drops by the sideways distance, giving a 45-degree hop.
        return new Vector3((currentX + shift) * 1.5f, _transform.position.y, _transform.position.z - Mathf.Abs(shift) * 1.5f);
    }
}
