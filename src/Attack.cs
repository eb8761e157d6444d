/*
 * Attack state: on each frame while alive and not stunned, DeltaTime counts down, and
 * StartAttackEnemy fires when it reaches zero, then the timer reloads from TimeToAttack. When the
 * MAIN enemy disappears, the enemy returns to BasicMovementType, except for CATAPULT_1.
 */
using UnityEngine;

public class Attack : BasicMovement
{
	public float DeltaTime;
	
	public Attack (BasicEnemy _enemy) : base(_enemy)
	{
		MovementType = EMovementType.ATTACK;
		// Starting at zero makes the first Update attack immediately.
		DeltaTime = 0;
		Target = new Vector3(_transform.position.x,_transform.position.y,0);
		_transform.LookAt(Target);
	}

	public override void Update ()
	{
		if(Enemy.IsDead) return;
		if(!Enemy.IsStun)
		{
			if(!Enemy.EnemyAnimation.isPlaying)
			{
				Enemy.PlayAnimation("Idle",true);
			}
			
			DeltaTime -= Time.deltaTime;
			if(DeltaTime <= 0)
			{
				Enemy.StartAttackEnemy();
				DeltaTime = Enemy.TimeToAttack;
			}
		}
	}
	
	
	public override void EnemyDisappear (BasicEnemy _enemy)
	{
		if(Enemy.EnemyType == EEnemy.CATAPULT_1) return;
		if(_enemy.EnemyType == EEnemy.MAIN)
		{
			Enemy.CollidedEnemy = null;
			Enemy.ChangeMovementType(Enemy.BasicMovementType);
		}
	}
}
