/*
 * For every physics step an enemy-tagged collider with a BasicEnemy stays in the row's trigger,
 * adds the moat debuff to it.
 */
using UnityEngine;

public class MoatRowController : RowController 
{
	void OnTriggerStay(Collider col)
	{
		if (col.tag.Equals("Enemy"))
		{
			BasicEnemy enemy = col.gameObject.GetComponent<BasicEnemy>();
			
			if (enemy != null)
			{
				enemy.AddDebaff(EDebaff.MOAT);
			}
		}
	}
}
