/*
 * Horse movement state: moves toward Target and calls OnCompleteMoving once within 0.1 units. Its
 * start animation plays HorseWalk on both the enemy and the Horse animation.
 */
using UnityEngine;

public class HorseForward : BasicMovement 
{
	public Animation Horse;
	
	public HorseForward (BasicEnemy _root) : base (_root)
	{
	}
	
	public override void Update ()
	{	
		if(!Working) return;
		_transform.position = Vector3.MoveTowards(_transform.position, Target, MovingSpeed * Time.deltaTime);

		if(Vector3.Distance(_transform.position, Target) < 0.1F)
		{
			Enemy.OnCompleteMoving();
		}
	}
	
	public override void StartAnimation ()
	{
		Enemy.PlayAnimation("HorseWalk",true);
		Horse.CrossFade("HorseWalk");
	}
}
