/*
 * Escort state: while IsFind is set, a search sphere on layer 14 grows each frame, and each other
 * enemy inside goes to CheckEnemy, which clears IsFind on acceptance. Each working frame then
 * hands movement to MovingToTarget.
 */
using UnityEngine;

public class Escort : BasicMovement
{
	public float radius;
	public bool IsFind;
	
	public Escort (BasicEnemy _root) : base (_root)
	{
		MovementType = EMovementType.ESCORT;
		IsFind = true;
		Working = true;
	}

	public override void Update ()
	{
		if(!Working) return;
		
		if(IsFind)
		{
			if(radius < 40)
			{
				// At 10 units per second the sphere reaches the 40 cap in about 4 seconds, then
				// restarts from 0.
				radius += Time.deltaTime*10F;
				Collider[] cols = Physics.OverlapSphere(_transform.position,radius,1 << 14);
				if (cols.Length > 0)
				{		
					foreach(Collider col in cols)
					{
						BasicEnemy enemy = col.gameObject.GetComponent<BasicEnemy>();
						if(enemy != Enemy)
							if(Enemy.CheckEnemy(enemy))
									IsFind = false;
					}	
				}
			}
			else
			{
				radius = 0;
			}
		}		
		
		Enemy.MovingToTarget();
	}
}
