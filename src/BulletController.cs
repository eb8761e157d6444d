/*
 * Projectile that removes itself once its lifetime expires. When it hits the MAIN enemy it deals
 * its Damage to it and spawns the hit effect.
 */
using UnityEngine;

public class BulletController : MonoBehaviour
{
    private Transform _transform;
    private float _deltaTime;
	public Rigidbody Body;
    public bool IsHit;
	public GameObject AfterHit;
    public float LifeTime;
    public float Damage; 
    private void Awake()
    {
        _transform = transform;
    }

    private void Start()
    {
        // Replaces any inspector value with the global bullet lifetime.
        LifeTime = GlobalVariables.TimeToDestroyBullet;
    }

    private void Update()
    {
        _deltaTime += Time.deltaTime;
        if (_deltaTime>=LifeTime)
        {
            Destroy(gameObject);
        }
        if (IsHit)
            return;
       

	}

    /// <summary>
    /// Enemy-tagged colliders are passed through. Any other contact removes the body and collider,
    /// so the bullet cannot hit again, but the object is destroyed at once only on a MAIN hit;
    /// otherwise it waits for its lifetime.
    /// </summary>
    private void OnTriggerEnter(Collider _col)
    {
        if (_col.tag == "Enemy")
            return;
        Destroy(Body);
        Destroy(collider);
        BasicEnemy enemy = _col.gameObject.GetComponent<BasicEnemy>();
		if (enemy!=null && enemy.EnemyType == EEnemy.MAIN)
		{
            enemy.ReceiveDamage(Damage);

		    Destroy(gameObject);
		    if (AfterHit != null)
		    {
		        // Unity defers object destruction to the end of the frame, so transform is still
		        // valid here.
		        Instantiate(AfterHit, transform.position, transform.rotation);
		    }
		}
	} 
}
