/*
 * Knight that becomes KNIGHT_1 once health falls below PercentUnreliableProtection of its maximum,
 * taking KNIGHT_1's configured armor. It sneaks or runs between motions.
 */
using UnityEngine;

public class Knight_2 : BasicEnemy
{
	public float PercentUnreliableProtection;
	
	public override void Start ()
	{
		base.Start ();
		DBClassEntity conf = DBManager.Instance[EnemyType.ToString()];
		conf.GetValue("UnreliableProtection",out PercentUnreliableProtection,0.75f);
	}


	public override bool ReceiveDamage (float _damage, bool _playAnim = true)
	{
		// A true base result ends handling here; the downgrade check runs only on false.
		if(base.ReceiveDamage(_damage, _playAnim)) return true;
		if(EnemyType == EEnemy.KNIGHT_2 && Health/MaxHealth < PercentUnreliableProtection)
		{
			EnemyType = EEnemy.KNIGHT_1;
			float oldArmor = Armor;
			DBClassEntity conf = DBManager.Instance[EnemyType.ToString()];
			conf.GetValue("Armor",out Armor,10F);
			// Stores the armor ratio: for example, 10 new armor over 20 old gives 0.5.
			UnreliableProtection = Armor/oldArmor;
		}
		
		return false;
	}
	
	public override void ToFirstMotion ()
	{		
		PlayAnimation("Sneak",true);
	}
	
	public override void ToSecondMotion ()
	{
		PlayAnimation("Run",true);
	}
}
