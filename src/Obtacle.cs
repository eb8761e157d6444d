/*
 * Static obstacle: loads health and armor from configuration, scales both by EnemyCoeff, fills
 * health and stays in the NONE movement state.
 */
using UnityEngine;

public class Obtacle : BasicEnemy
{
	public override void Start ()
	{	
		DBClassEntity conf = DBManager.Instance[EnemyType.ToString()];
		conf.GetValue("Health",out MaxHealth,10F);
		conf.GetValue("Armor",out Armor,10F);
		int start = 0;
		conf.GetValue("StartMovement",out start,0);

		MaxHealth *= GlobalVariables.EnemyCoeff;
		Armor *= GlobalVariables.EnemyCoeff;
		
		Health = MaxHealth;
		ChangeMovementType(EMovementType.NONE);
		BasicMovementType = State.MovementType;
	}
}
