/*
 * Shaman enemy with the same WALK, SEARCH and MOVE_TO cycle as the healer, driven through the
 * Escort state. It seeks enemies carrying none of the EXTRA_DAMAGE, EXTRA_HEAL or EXTRA_SPEED
 * debaffs and grants one of them at random. Its death is delayed: it spawns Lightning, deals 10
 * damage to MainFence without the hit animation, and calls the base OnDead one second later.
 */
using UnityEngine;

public class Shaman : BasicEnemy
{
	public enum EPhase
	{
		NONE,
		WALK,
		SEARCH,
		MOVE_TO
	}
	
	public BasicEnemy TargetEnemy;
	public Escort Movement;
	public float RadiusToBaff;
	public GameObject CastPrefab;
	public GameObject BaffPrefab;
	public GameObject Lightning;
	public Shaman.EPhase Phase;
	public float SearchTime;
	public float DeltaTime;
	public Vector3 MovingTarget;
	
	public override void Start ()
	{
		base.Start ();
		DBClassEntity conf = DBManager.Instance[EnemyType.ToString()];
		conf.GetValue("Radius",out RadiusToBaff,3F);
		
		Movement = (Escort)State;
		// IsFind starts false so the sphere search waits for the SEARCH phase.
		Movement.IsFind = false;
		PlayAnimation("Walk",true);
		Phase = EPhase.WALK;
		// x is an integer from -4 to 3, and z is a float from 10 to 25.
		MovingTarget = new Vector3(UnityEngine.Random.Range(-4,4),-1,UnityEngine.Random.Range(10F,25F));
	}
	
	public override void OnDead ()
	{
		if(IsDead) return;
		
		Instantiate(Lightning);
		
		if(MainFence.Instance != null)
			MainFence.Instance.ReceiveDamage(10,false);
		
		Invoke("AfterLightning",1);
	}
	
	public void AfterLightning()
	{
		base.OnDead();
	}
	
	
	public override bool CheckEnemy (BasicEnemy _enemy)
	{
		if(_enemy == null) return false;
		// Each flag is tested by masking DebaffOnEnemy, and any one of the three already present
		// rejects the candidate. Unlike the healer, holding a target does not block a new one.
		if((_enemy.DebaffOnEnemy & (int)EDebaff.EXTRA_DAMAGE) != (int)EDebaff.EXTRA_DAMAGE && 
			(_enemy.DebaffOnEnemy & (int)EDebaff.EXTRA_HEAL) != (int)EDebaff.EXTRA_HEAL &&
				(_enemy.DebaffOnEnemy & (int)EDebaff.EXTRA_SPEED) != (int)EDebaff.EXTRA_SPEED)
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
	
	public override void MovingToTarget ()
	{
		switch(Phase)
		{
			case EPhase.MOVE_TO:
				if(Vector3.Distance(TargetEnemy.transform.position,State._transform.position) < RadiusToBaff)
				{
					// NONE has no case, so the shaman stands still until RestoreAfterBaff sets
					// SEARCH.
					Phase = EPhase.NONE;
					DoBaff();
				}
				else
				{
					// TargetEnemy is kept here and cleared only later by RestoreAfterBaff.
					if(TargetEnemy.IsDead)
					{
						Movement.IsFind = false;
						Phase = EPhase.WALK;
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
				// SEARCH lasts SearchTime seconds, but Escort's search can end it earlier through
				// CheckEnemy.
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
		Movement.Working = false;
		PlayAnimation("Attack",true);
		// Movement resumes after one Attack clip length.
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
	
	
	public override void Attacking ()
	{
		if(IsDead) return;
		Instantiate(CastPrefab,State._transform.position,Quaternion.identity);
		GameObject obj = (GameObject)Instantiate(BaffPrefab,TargetEnemy.transform.position,Quaternion.identity);
		obj.transform.parent = TargetEnemy.transform;
		// Integer Range(0,3) returns 0, 1 or 2, one per debaff case, so each is equally likely.
		switch(UnityEngine.Random.Range(0,3))
		{
			case 0: 
				TargetEnemy.AddDebaff(EDebaff.EXTRA_DAMAGE);
				break;
		
			case 1:
				TargetEnemy.AddDebaff(EDebaff.EXTRA_HEAL);
				break;
			
			case 2:
				TargetEnemy.AddDebaff(EDebaff.EXTRA_SPEED);
				break;
		}
	}
	
	/// <summary>
	/// RestoreAfterDamage ends an interrupted cast by forcing the SEARCH reset.
	/// </summary>
	public override void RestoreAfterDamage ()
	{
		if(IsDead) return;
		RestoreAfterBaff(); // emergency restoring
	}
	
	
	public override bool ReceiveDamage (float _damage, bool _playAnim = true)
	{
		// Health at or below zero returns before the phase reset.
		if(Health <= 0) return true;
		Movement.IsFind = false;
		Phase = EPhase.WALK;
		PlayAnimation("Walk",true);
		MovingTarget = new Vector3(UnityEngine.Random.Range(-4,4),-1,UnityEngine.Random.Range(10F,25F));
		return base.ReceiveDamage (_damage, _playAnim);
	}
	
}
