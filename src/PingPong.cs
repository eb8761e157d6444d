/*
 * Walks an enemy toward z = 0 at its starting x and y while a timer swings its facing from side to
 * side. The swing period comes from the enemy type's database entry, and Update, while Working,
 * turns, moves and reports completion.
 */
using UnityEngine;

/// <summary>
/// PingPong movement
/// </summary>
public class PingPong : BasicMovement
{
    public float DeltaTime;

    public float PingPongTime = 4.0f;
    public Vector3 PingPongDirection = Vector3.right;
    public Vector3 Direction = Vector3.forward;

    public PingPong(BasicEnemy _root) : base(_root)
    {
        MovementType = EMovementType.PINGPONG;

        var entityDB = DBManager.Instance[Enemy.EnemyType.ToString()];

        entityDB.GetValue("PingPongTime", out PingPongTime, 4.0f);

        Target = new Vector3(_transform.position.x, _transform.position.y, 0);

        Direction = (Target - _transform.position).normalized;

        // Starting at half a period makes the first swing half as long: with PingPongTime 4 the
        // first flip comes after 2 s, later ones every 4 s.
        DeltaTime = PingPongTime * 0.5f;
        
        Working = true;

        Enemy.PlayAnimation("Walk");
    }

    public override void Update()
    {
        if (!Working)
            return;

        DeltaTime -= Time.deltaTime;
        if(DeltaTime <= 0)
        {
            PingPongDirection *= -1;
            DeltaTime = PingPongTime;
        }

        // The facing adds a sideways unit vector to the walk direction, which tilts it to either
        // side.
        _transform.forward = Direction + PingPongDirection;

        _transform.localPosition = Vector3.MoveTowards(_transform.localPosition, Target, MovingSpeed * Time.deltaTime); 

        if(_transform.position.z - Target.z < 0.1f)
            OnCompleteMoving();
    }

    public override void StartAnimation()
    {
        Enemy.PlayAnimation("Walk");
    }
}
