/*
 * Mounted knight that replaces base damage handling. It credits the damage dealt, capped at
 * remaining health, to LevelStatistics.Expiriens, and while KNIGHT_3 or BOSS_4 it prefixes every
 * animation name with Horse. Dropping below PercentUnreliableProtection of max health runs
 * LoseHorse. LoseHorse turns it into KNIGHT_1, ends non-push debaffs and sets movement to NONE for
 * the HorseDeath clip, then resumes forward or attack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Knight_3 : BasicEnemy
{
	public Transform Horse;
	public bool IsUsedDoubleHit;
	public float PercentUnreliableProtection;
	
	public override void Start ()
	{
		base.Start ();
		DBClassEntity conf = DBManager.Instance[EnemyType.ToString()];
		conf.GetValue("UnreliableProtection",out PercentUnreliableProtection,0.75f);
	}

	
	public override bool ReceiveDamage (float _damage, bool _playAnim = true)
	{
		if(!IsDead)
		{

			// Example: 30 damage against 20 health credits 20, not 30.
			if(Health < _damage) LevelStatistics.Expiriens += (int)Health;
			else LevelStatistics.Expiriens += (int)_damage; 
			
			Health -= _damage;
			if (Health <= 0)
			{
				EnemyAnimation.Stop();
				OnDead();
				return false;
			}
			else if(EnemyType == EEnemy.KNIGHT_3 || EnemyType == EEnemy.BOSS_4)
			{
				// LoseHorse changes EnemyType before its first yield, so later hits no longer
				// reach this check.
				if(Health/MaxHealth < PercentUnreliableProtection)
				{
					StartCoroutine(LoseHorse());
				}
				else PlayAnimation("Damage",false,true);
			}
			else PlayAnimation("Damage",false,true);
		}
		return true;
	}
	
	
	
	
	public override void PlayAnimation (string _name, bool _fade = true, bool _blend = false)
	{
		if(EnemyType == EEnemy.KNIGHT_3 || EnemyType == EEnemy.BOSS_4)
		{
			// Any Attack or Death variant collapses to one horse clip; for example, Death_2
			// becomes HorseDeath.
			if(_name.Contains("Attack"))
				_name = "Attack";
			
			if(_name.Contains("Death"))
				_name = "Death";
			
			base.PlayAnimation("Horse" + _name, _fade, _blend);
		}
		else
		{
			base.PlayAnimation(_name, _fade, _blend);
		}
	}
	
	IEnumerator LoseHorse()
	{
		EnemyType = EEnemy.KNIGHT_1;
		collider.enabled = false;
		
		foreach(BasicDebaff debaff in  GetDebaffs())
		{
			if(debaff.DebaffType != EDebaff.PUSH) debaff.EndDebaff();
		}
		
		DBClassEntity conf = DBManager.Instance[EnemyType.ToString()];
		conf.GetValue("Speed",out MovingSpeed,10F);
		
		State.MovingSpeed = MovingSpeed;
		ChangeMovementType(EMovementType.NONE);

		
		// EnemyType is already KNIGHT_1 here, so the name passes through without a prefix.
		PlayAnimation("HorseDeath",true);
		
		// Moving the horse under the Generator detaches it from the rider before it is given a
		// Destroyer.
		Horse.parent = Generator.Instance.transform;
		
		yield return new WaitForSeconds(animation.GetClip("HorseDeath").length);
		AfterHorseDead();
	}
	
	public void AfterHorseDead()
	{
		collider.enabled = true;
		
		Horse.gameObject.AddComponent<Destroyer>();
		
		if(CollidedEnemy == null)
		{
			ChangeMovementType(EMovementType.FORWARD);
		}
		else if(CollidedEnemy.EnemyType == EEnemy.MAIN)
		{
			ChangeMovementType(EMovementType.ATTACK);
		}
		else
		{
			Debug.LogWarning("No movement type for this collided enemy");
		}
	}
}
