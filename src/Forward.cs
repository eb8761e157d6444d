/*
 * Forward state: moves the enemy straight toward Target at MovingSpeed and calls OnCompleteMoving
 * once it sits exactly on it. Target keeps the start x and y with z set to 0.
 */
using UnityEngine;

public class Forward : BasicMovement
{
	public Forward(BasicEnemy _root) : base (_root)
	{
		MovementType = EMovementType.FORWARD;
		Target = new Vector3(_transform.position.x,_transform.position.y,0);
		_transform.LookAt(Target);
		Working = true;
		
		if (Enemy.EnemyAnimation)
		{
			// Sampling Walk at a random offset keeps enemies spawned together from walking in
			// step.
			Enemy.EnemyAnimation["Walk"].time = UnityEngine.Random.Range( 0f, 1f );    
			Enemy.EnemyAnimation["Walk"].enabled = true;
			Enemy.EnemyAnimation.Sample();
			Enemy.EnemyAnimation["Walk"].enabled = false; 
			Enemy.PlayAnimation("Walk",true);
		}
	}
	
	public override void Update ()
	{	
		if(!Working) return;
		_transform.position = Vector3.MoveTowards(_transform.position, Target, MovingSpeed * Time.deltaTime);
		if(_transform.position.Equals(Target)) Enemy.OnCompleteMoving();
	}
	
	public override void StartAnimation ()
	{
		Enemy.PlayAnimation("Walk",true);
	}
}
