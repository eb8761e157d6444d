/*
 * Warder is a plain BasicEnemy. Warder_2 loses its shield the first time health falls below
 * PercentUnreliableProtection of max; it reloads armor from configuration and throws the shield
 * off with random physics impulses. Warder_3 throws one axe toward its movement target once its z
 * progress toward Generator.ZPoint drops below PercentDistantionToAttack, then runs the normal
 * update.
 */
using UnityEngine;

public class Warder : BasicEnemy
{

}

public class Warder_2 : Warder
{
	public float PercentUnreliableProtection;
	public GameObject Shield;
	/// <summary>
	/// IsDowngrade makes the shield loss happen only once.
	/// </summary>
	public bool IsDowngrade;

	public override void Start ()
	{
		base.Start ();
		DBClassEntity conf = DBManager.Instance[EnemyType.ToString()];
		conf.GetValue("UnreliableProtection",out PercentUnreliableProtection,0.75f);
	}

	public override bool ReceiveDamage (float _damage, bool _playAnim = true)
	{
		if(IsDead) return true;
		base.ReceiveDamage(_damage, _playAnim);
		if(!IsDowngrade && Health/MaxHealth < PercentUnreliableProtection)
		{
			float oldArmor = Armor;
			DBClassEntity conf = DBManager.Instance[EnemyType.ToString()];
			conf.GetValue("Armor",out Armor,10F);
			// Armor ratio: for example, 5 reloaded against 10 before gives 0.5.
			UnreliableProtection = Armor/oldArmor;
			LoseShield();
			IsDowngrade = true;
		}
		
		return true;
	}
	
	protected void LoseShield()
	{
		// Making the rigidbody dynamic and unparenting it lets the shield fall free of the warder.
		Shield.rigidbody.isKinematic = false;
		Shield.rigidbody.useGravity = true;
		Shield.transform.parent = null;
		
		Shield.rigidbody.AddForce(new Vector3(UnityEngine.Random.Range(0,5F),UnityEngine.Random.Range(0,5F),UnityEngine.Random.Range(0,5F)),ForceMode.Impulse);
		Shield.rigidbody.AddTorque(new Vector3(UnityEngine.Random.Range(0,5F),UnityEngine.Random.Range(0,5F),UnityEngine.Random.Range(0,5F)),ForceMode.Impulse);
		Shield.AddComponent<Destroyer>();
	}
}

public class Warder_3 : Warder
{
	public bool IsThrowAxe;
	public GameObject AxePrefab;
	public Transform ThrowWeapon;
	public float PercentDistantionToAttack;
	
	public override void Start ()
	{
		base.Start ();
		DBClassEntity conf = DBManager.Instance[EnemyType.ToString()];
		conf.GetValue("PercentOfDistanceToAttack",out PercentDistantionToAttack,0.5F);
	}

	public override void Update ()
	{
		if(!IsThrowAxe)
		{
			// Example: z 10 over ZPoint 25 is 0.4, below the default 0.5, so the throw happens.
			if(transform.position.z/Generator.Instance.ZPoint < PercentDistantionToAttack)
			{
				IsThrowAxe = true;
				BulletController bullet;		
				
				bullet = ((GameObject)Instantiate(AxePrefab)).GetComponent<BulletController>();
		
				bullet.transform.position = ThrowWeapon.position;
				bullet.transform.rotation = Quaternion.Euler(0,180,90);   
				// The impulse of 8 follows the direction from the warder to its movement target.
				bullet.Body.AddForce((State.Target-State._transform.position).normalized * 8, ForceMode.Impulse);
				bullet.Body.AddTorque(new Vector3(0,0,5F), ForceMode.Impulse);
			}
		}

		base.Update();
			
	}	
}
