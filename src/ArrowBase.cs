using UnityEngine;
using Upgrades;

[RequireComponent(typeof(BoxCollider))]
[ExecuteInEditMode]
/// <summary>
/// Base class for different types of arrows.
/// </summary>
public class ArrowBase : MonoBehaviour 
{
    [SerializeField] protected float speed;
    [SerializeField] protected BoxCollider col;
    [SerializeField] private Vector3 colCenter;

    protected Transform trans;
    protected Vector3 camPos;

    protected bool isShooted;
    protected float damageBase;
    protected float levelModifier;
    protected bool damageDealed;
   
    /// <summary>
    /// Perk coefficient for arrow passthrough.
    /// </summary>
    public float K_Through { get; protected set; }

    /// <summary>
    /// Perk coefficient for arrow accuracy.
    /// </summary>
    public float K_Accuracy { get; protected set; }

    /// <summary>
    /// Perk coefficient for arrow critical hit.
    /// </summary>
    public float K_Critical { get; protected set; }
       
    /// <summary>
    /// Perk coefficient for arrow explosive.
    /// </summary>
    public float K_Explosive { get; protected set; }

    /// <summary>
    /// Perk coefficient for two arrows.
    /// </summary>
    public float K_TwoArrows { get; protected set; }

    /// <summary>
    /// Perk coefficient for skill level.
    /// </summary>
    public float K_Inc { get { return 0.01f; } }
  
    /// <summary>
    /// To shoot the arrow.
    /// </summary>
    public bool IsShooted
    {
        set { isShooted = value; }
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    protected virtual void Start()
    {
        trans = transform;
        camPos = Camera.mainCamera.transform.position;
        K_Through = K_Critical = K_Accuracy = K_Explosive = 1;
    }

    /// <summary>
    /// Init the arrow damage and settings.
    /// </summary>
    public void BaseInit()
    {
        UpgradeItem twoArrowsItem = UpgradesStorage.Instance.GetItem(UpgradeKey.TwoArrows);
        K_TwoArrows = twoArrowsItem.IsUnlocked ? twoArrowsItem.upgradesValues[twoArrowsItem.CurrentLevel] * 0.01f : 1f;
        damageBase = Hero.Instance.Stats.Force;
        levelModifier = 1f + Hero.Instance.Stats.Level * K_Inc;

        Debug.LogWarning("level: " + Hero.Instance.Stats.Level);
        Debug.LogWarning("level: " + Hero.Instance.Stats.Level);
        Debug.LogWarning("levelModifier: " + levelModifier);
    }

    /// <summary>
    /// Called once per frame.
    /// </summary>
    protected virtual void Update()
    {
        if (isShooted)
        {
            colCenter = camPos + (trans.position - camPos).normalized * (Vector3.Distance(camPos, trans.position) + 3f);
            col.center = trans.InverseTransformPoint(colCenter);

            trans.Translate(trans.forward * speed * Time.deltaTime, Space.World);
            if (trans.position.z > 40)
            {
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// When collider touches to something.
    /// </summary>
    /// <param name="col">Touched collider</param>
    protected virtual void OnTriggerEnter(Collider col)
    {
        if (col.tag == "FortRow")
        {
            return;
        }

        if (damageDealed)
        {
            return;
        }

        BasicEnemy enemy = col.transform.GetComponent<BasicEnemy>();
        if (enemy != null)
        {
            // apply specific perk
            if (ApplyPerk(enemy))
            {
                // deliver regular damage from arrow
                DeliverDamage(enemy);
            }
        }
        
        // destroy arrow
        DestroyMe();
    }

    /// <summary>
    /// Apply specific perk fo the arrow.
    /// </summary>
    /// <param name="ec">Hit enemy</param>
    /// <returns>True if the regular damage should be delivered</returns>
    protected virtual bool ApplyPerk(BasicEnemy ec)
    {
        return true;
    }

    /// <summary>
    /// Deliver damage to the enemy.
    /// </summary>
    /// <param name="ec">Enemy to damage</param>
    protected void DeliverDamage(BasicEnemy ec)
    {
        HeroStats stats = Hero.Instance.Stats;
        
        float perkCoefsDamage = K_Critical * K_Explosive * K_TwoArrows * K_Through;

        float armorCoef = 100f / (100f + ec.Armor * K_Accuracy);

        float damageResult = damageBase * (perkCoefsDamage) * armorCoef * levelModifier;
        if(ec.Health <= damageResult)
        {
            Hero.Instance.ShootCounterIncrement();
        }

        Debug.LogWarning("levelModifier: " + levelModifier);
        Debug.LogWarning("damage: " + damageResult);


        ec.ReceiveDamage(damageResult, true);
    }

    /// <summary>
    /// Destroy the arrow.
    /// </summary>
    protected virtual void DestroyMe()
    {
        damageDealed = true;
        Destroy(gameObject);
    }

    protected void OnBecameInvisible()
    {
        Destroy(gameObject);
    }
}
