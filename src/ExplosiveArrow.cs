/*
 * Arrow whose hit explodes. ApplyPerk spawns the effect and, when the Burner perk rolled at Start,
 * burning ground. It damages each BasicEnemy collider within explosionRadius and returns false, so
 * ArrowBase skips its regular hit.
 */
using System.Collections.Generic;
using Upgrades;
using UnityEngine;

/// <summary>
/// Explosive arrow for the magical skills.
/// </summary>
public class ExplosiveArrow : ArrowBase
{
    [SerializeField] private float explosiveIncrement = 0.1f;
    [SerializeField] private float explosionRadius;
    private bool exploded;
    public Transform effectPrefab;
    public Transform burningGroundPrefab;
    private float tempK_Explosive;
    private bool burn;
    
    /// <summary>
    /// Initialize the "arrow" component.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        UpgradeItem explosive = UpgradesStorage.Instance.GetItem(UpgradeKey.ExplosiveArrow);
        // For example, an upgrade value of 5 gives 0.5 + 5 * 0.1 = 1.0.
        K_Explosive = 0.5f + (explosive.upgradesValues[explosive.CurrentLevel] * explosiveIncrement);
        burn = PerkSkillController.Instance.RotatePerk(UpgradeKey.Burner);
    }
    
    /// <summary>
    /// Applay explosive perk.
    /// </summary>
    /// <param name="ec">enemy collider to apply perk</param>
    /// <returns>True is empty method or false if the enemy was attacked</returns>
    protected override bool ApplyPerk(BasicEnemy ec)
    {
        List<Collider> cols = new List<Collider>(Physics.OverlapSphere(trans.position, explosionRadius));

        Instantiate(effectPrefab, trans.position, Quaternion.identity);
        if (burn)
        {
            Transform burningGround = (Transform)Instantiate(burningGroundPrefab, trans.position, Quaternion.identity);
            // Sets the burning ground's height to zero and keeps its x and z.
            burningGround.localPosition = new Vector3(burningGround.localPosition.x, 0f, burningGround.localPosition.z);
        }

        tempK_Explosive = K_Explosive;
        // Splash targets take half the coefficient. The directly hit enemy gets the full value
        // back just for its own DeliverDamage call, and then it is halved again. With 1.0, the hit
        // enemy takes 1.0 and the others take 0.5.
        K_Explosive /= 2;

        if (cols != null)
        {
            cols.ForEach(p => 
            { 
                BasicEnemy be = p.transform.GetComponent<BasicEnemy>();
                if(be == ec)
                {
                    K_Explosive = tempK_Explosive;
                    DeliverDamage(be);
                    K_Explosive /= 2;
                }
                else if(be != null)
                {
                    DeliverDamage(be);
                }
            });
        }
        return false;
    }
}
