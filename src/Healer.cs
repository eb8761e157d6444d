/*
 * Healer enemy whose WALK, SEARCH and MOVE_TO phases run inside MovingToTarget, which the Escort
 * state calls each working frame. It walks to a random point, idles while Escort searches, and
 * walks to the first wounded enemy it accepts. Within RadiusToBaff it plays Attack and pauses
 * Escort. Attacking heals the target by calling its ReceiveDamage with negative Damage, and
 * RestoreAfterBaff returns it to SEARCH. Taking damage drops any target and sends it back to WALK.
 */
using System;
using UnityEngine;

// healer will look for the wounded enemy and heal him
public class Healer : BasicEnemy
{
	public enum EPhase
	{
		NONE,
		WALK,
		SEARCH,
		MOVE_TO
	}
	
	
	
	public Healer.EPhase Phase;
	public BasicEnemy TargetEnemy;
	public bool IsHealing;
	
	public float DeltaTime;
	
	public Escort Movement;
	public GameObject CastPrefab;
	public GameObject BaffPrefab;
	public float RadiusToBaff;
	public Vector2 RandomArea;
	public Vector3 MovingTarget;
	public float SearchTime;
	
	public override void Start ()
	{
		base.Start ();
		
		DBClassEntity conf = DBManager.Instance[EnemyType.ToString()];
		conf.GetValue("Radius",out RadiusToBaff,3F);
		
		// Start assumes the current state is an Escort; the cast throws otherwise. Clearing IsFind
		// means searching only begins in SEARCH.
		Movement = (Escort)State;
		Movement.IsFind = false;
		PlayAnimation("Walk",true);
		Phase = EPhase.WALK;
		// Random destination: x is an integer from -4 to 3, y is fixed at -1, and z lies between
		// 10 and 25.
		MovingTarget = new Vector3(UnityEngine.Random.Range(-4,4),-1,UnityEngine.Random.Range(10F,25F));
	}
	
	
	public override bool CheckEnemy (BasicEnemy _enemy)
	{
		if(_enemy == null) return false;
		// A candidate is claimed only when no target is held and it is below full health, so later
		// hits in the same sweep are refused.
		if(TargetEnemy == null && _enemy.Health < _enemy.MaxHealth)
		{
			TargetEnemy = _enemy;
			PlayAnimation("Walk",true);
			MovingTarget = TargetEnemy.transform.position;
			Movement.IsFind = false;
			Phase = EPhase.MOVE_TO;
			return true;
		}
		return false;
	}
	
	public override void Update ()
	{
		base.Update ();
	}
	
	public override void MovingToTarget ()
	{
		switch(Phase)
		{
			case EPhase.MOVE_TO:
				// Within RadiusToBaff the heal starts and Phase becomes NONE, which no case
				// handles, so movement stops until RestoreAfterBaff.
				if(Vector3.Distance(TargetEnemy.transform.position,State._transform.position) < RadiusToBaff)
				{
					Phase = EPhase.NONE;
					DoBaff();
				}
				else
				{
					if(TargetEnemy.IsDead)
					{
						Movement.IsFind = false;
						Phase = EPhase.WALK;
						TargetEnemy = null;
						MovingTarget = new Vector3(UnityEngine.Random.Range(-4,4),-1,UnityEngine.Random.Range(10F,25F));
					}
					else
					{
						MovingTarget = TargetEnemy.transform.position;
						State.Target = MovingTarget;
						State._transform.LookAt(MovingTarget);
						State._transform.Translate(Vector3.forward * MovingSpeed * Time.deltaTime);
					}
				}		
			break;
			
			case EPhase.WALK:
				// Arriving within 1 unit switches to SEARCH for SearchTime seconds with Escort's
				// sphere enabled.
				if(Vector3.Distance(MovingTarget,State._transform.position) < 1)
				{
					PlayAnimation("Idle",true);
					Movement.IsFind = true;
					Phase = EPhase.SEARCH;
					DeltaTime = SearchTime;
				}
				else
				{
					PlayAnimation("Walk",true);
					State.Target = MovingTarget;
					State._transform.LookAt(MovingTarget);
					State._transform.Translate(Vector3.forward * MovingSpeed * Time.deltaTime);
				}
			break;
			
			case EPhase.SEARCH:
				DeltaTime  -= Time.deltaTime;
				if(DeltaTime <= 0)
				{
					DeltaTime = SearchTime;
					Movement.IsFind = false;
					Phase = EPhase.WALK;
					PlayAnimation("Walk",true);
					MovingTarget = new Vector3(UnityEngine.Random.Range(-4,4),-1,UnityEngine.Random.Range(10F,25F));
				}
			break;
		}
	}
	
	public void DoBaff()
	{
		if(IsDead) return;
		Movement.Working = false;
		PlayAnimation("Attack",true);
		// Escort stays paused for the length of the Attack clip, after which RestoreAfterBaff
		// resumes it.
		Invoke("RestoreAfterBaff", EnemyAnimation["Attack"].length);
	}
	
	public void RestoreAfterBaff()
	{
		if(IsDead) return;
		Movement.Working = true;
		PlayAnimation("Idle",true);
		Movement.IsFind = true;
		Phase = EPhase.SEARCH;
		DeltaTime = SearchTime;
		TargetEnemy = null;
	}
	
	
	public override void StartAttackEnemy ()
	{
		if(IsDead) return;
		PlayAnimation("Attack",true);
	}
	
	public override void Attacking ()
	{
		if(IsDead) return;
		if(TargetEnemy == null)
		{
			EnemyAnimation.Stop();
			RestoreAfterBaff();
		}
		else if(!TargetEnemy.IsDead)
		{
			Instantiate(CastPrefab,State._transform.position,Quaternion.identity);
			GameObject obj = (GameObject)Instantiate(BaffPrefab,TargetEnemy.transform.position,Quaternion.identity);
			obj.transform.parent = TargetEnemy.transform;
			// Damage is negated so that ReceiveDamage adds health to the target.
			if(TargetEnemy != null && !TargetEnemy.IsDead) TargetEnemy.ReceiveDamage(-Damage);
		}
		else
		{
			RestoreAfterBaff();
		}
	}
	
	public override bool ReceiveDamage (float _damage, bool _playAnim = true)
	{
		if(IsDead) return true;
		// Being hit abandons any heal and picks a new random walk point before the base damage
		// runs.
		Movement.IsFind = false;
		Phase = EPhase.WALK;
		TargetEnemy = null;
		PlayAnimation("Walk",true);
		MovingTarget = new Vector3(UnityEngine.Random.Range(-4,4),-1,UnityEngine.Random.Range(10F,25F));
		return base.ReceiveDamage (_damage, _playAnim);
	}
}
