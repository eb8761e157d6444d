/*
 * Death state: on creation it plays Death_1 or Death_2 at random, starts a coroutine that sinks
 * the body, and destroys the collider. Update waits until the clip stops, then counts TimeToDeath
 * down and destroys the enemy object.
 */
using UnityEngine;
using System.Collections;
using System;

public class Death : BasicMovement
{
	public float TimeToDeath = 2F;
	
	public Death (BasicEnemy _root) : base (_root)
	{
		MovementType = EMovementType.DEATH;
		Working = true;
		// Random.Range with int arguments excludes the upper bound, so this yields 1 or 2.
		int current = UnityEngine.Random.Range(1,3);
		string name = "Death_"+current;
		Enemy.PlayAnimation(name ,false);
		_root.StartCoroutine(GoingDown());
		UnityEngine.Object.Destroy(Enemy.collider);
	}
	
	public override void Update ()
	{
		if(!Working) return;

		if(Enemy.EnemyAnimation.wrapMode == WrapMode.Loop)
		{
			Enemy.ChangeMovementType(EMovementType.DEATH);
			int current = UnityEngine.Random.Range(1,3);
			string name = "Death_"+current;
			Enemy.PlayAnimation(name ,false);	
		}

		if(!Enemy.EnemyAnimation.isPlaying)
		{
			TimeToDeath -= Time.deltaTime;
			if(TimeToDeath <= 0)
			{
				UnityEngine.Object.Destroy(Enemy.gameObject);
			}
		}
	}
		
	IEnumerator GoingDown()
	{
	while(Enemy.transform.position.y >= -3)
	{
		Enemy.transform.position = new Vector3(Enemy.transform.position.x,Enemy.transform.position.y-0.001f,Enemy.transform.position.z);
		yield return null;
	}
	}
}
