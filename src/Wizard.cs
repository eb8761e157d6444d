/*
 * Wizard that walks forward until its z progress toward Generator.ZPoint falls below
 * PercentDistantionToAttack, then switches to ATTACK, where each attack damages MainFence
 * directly. A WIZARD_3 switches to TELEPORT every third hit. OnDisapear hides its model and
 * collider, and OnAppear shows them at a random spot and reverts to FORWARD one frame later.
 */
using System.Collections;
using UnityEngine;

public class Wizard : BasicEnemy
{
	private const int NEED_HITS_TO_TELEPORT = 3;
	private int hitsCount;

	public GameObject EffectPrefab;
	public GameObject CastPrefab;
	public GameObject Model;
	
	public float PercentDistantionToAttack;
	
	public override void Awake ()
	{
		base.Awake ();
		
		DBClassEntity Conf;
		Conf = DBManager.Instance[EnemyType.ToString()];
		Conf.GetValue("PercentOfDistanceToAttack",out PercentDistantionToAttack,0.5F);
	}
	
	public override void OnAppear ()
	{
		Model.SetActive(true);
		collider.enabled = true;
		transform.position = new Vector3(Random.Range(-4,4),-1,Random.Range(15F,20F));
		
		GameObject.Instantiate(EffectPrefab,transform.position,Quaternion.identity);

		StartCoroutine(RevertMovementTypeToForward());
	}

	public override void Update ()
	{
		// A dead wizard only ticks its current state, skipping the distance check and base.Update.
		if(IsDead)
		{
			State.Update();
			return;
		}
		if(State.MovementType == EMovementType.TELEPORT)
		{
			base.Update();
			return;
		}

		// Example: z 8 over ZPoint 20 is 0.4, below the 0.5 default, so it attacks.
		if(transform.position.z/Generator.Instance.ZPoint < PercentDistantionToAttack)
		{
			if(State.MovementType != EMovementType.ATTACK)
			{
				ChangeMovementType(EMovementType.ATTACK);
			}
		}
		else if(State.MovementType != EMovementType.FORWARD)
		{
			ChangeMovementType(EMovementType.FORWARD);
		}
		base.Update ();
	}
	
	
	public override void Attacking ()
	{
		if(IsDead) return;
		PlayAnimation("Attack", true, false);
		Instantiate(CastPrefab);
		MainFence.Instance.ReceiveDamage(Damage,false);  
	}
	
	public override void StartAttackEnemy ()
	{
		Attacking ();
	}
	
	public override void OnDisapear ()
	{
		if(IsDead) return;
		GameObject.Instantiate(EffectPrefab,transform.position,Quaternion.identity);
		Model.SetActive(false);
		collider.enabled = false;
	}

	protected IEnumerator RevertMovementTypeToForward()
	{
		// Waits one frame first, and leaves a death or already forward state untouched.
		yield return null;
		if(State.MovementType == EMovementType.DEATH || State.MovementType == EMovementType.FORWARD)
		{
			yield break;
		}
		ChangeMovementType(EMovementType.FORWARD);
	} 

	public override bool ReceiveDamage (float _damage, bool _playAnim = true)
	{
		if(EnemyType == EEnemy.WIZARD_3)
		{
			// hitsCount counts to three and then resets, so hits 3, 6 and 9 trigger teleports.
			hitsCount++;
			if(hitsCount == NEED_HITS_TO_TELEPORT)
			{
				ChangeMovementType(EMovementType.TELEPORT);
				hitsCount = 0;
			}
		}
		return base.ReceiveDamage (_damage, _playAnim);
	}
}
