/*
 * Shielded knight boss. The first hit that finds it below a health fraction reloads Armor from
 * data, stores the ratio of new to old armor in UnreliableProtection and throws the shield off.
 * After that, every seventh hit while it is below the fraction starts a sideways lane change
 * through the UnitCanChangeVerticalPosition coroutine.
 */
using System.Collections;
using UnityEngine;

public class Boss_4 : Knight_3, IBossBehaviour, IUnitCanChangeVerticalPosition
{
    public float PercentUnreliableProtectionForLosingShield;
    public GameObject Shield;
    public bool IsDowngrade;
    int hitCount = 0;
    UnitCanChangeVerticalPosition unitCanChangeVerticalPosition = new UnitCanChangeVerticalPosition();
    BossBehaviour bossBehaviour = new BossBehaviour();
		
    public override void Start()
    {
        base.Start();
        DBManager.Instance[EnemyType.ToString()].GetValue("PercentUnreliableProtectionForLosingShield", out PercentUnreliableProtectionForLosingShield, 0.5f);
    }

    public override bool ReceiveDamage(float _damage, bool _playAnim = true)
    {
        // A dead boss skips all logic and still reports true.
        if (IsDead)
            return true;

        if (!IsDowngrade)
        {
            // Uses health from before this hit is applied. Example: with MaxHealth 100 and
            // threshold 0.5, this runs at Health 49; an old Armor of 20 and a loaded 10 give
            // UnreliableProtection 0.5.
            if (Health / MaxHealth < PercentUnreliableProtectionForLosingShield)
            {
                float oldArmor = Armor;
                DBManager.Instance[EnemyType.ToString()].GetValue("Armor", out Armor, 10f);
                UnreliableProtection = Armor/oldArmor;
                LoseShield();
                IsDowngrade = true;			
            }
        }
        else
        {
            if (Health / MaxHealth < PercentUnreliableProtectionForLosingShield)
            {
                hitCount++;
                if (hitCount == 7)
                {
                    hitCount = 0;
                    StartCoroutine(ChangeVerticalPosition(this));
                }
            }
        }

        // Damage is applied only after the shield and counter logic, and the result is reported as
        // true whatever the base returns.
        base.ReceiveDamage(_damage, _playAnim);
        return true;
    }

    protected void LoseShield()
    {
        if (Shield == null)
            return;
        Shield.rigidbody.isKinematic = false;
        Shield.rigidbody.useGravity = true;
        Shield.transform.parent = null;
        
        // Applies a random impulse and spin of 0 to 5 on each axis, then adds Destroyer to the
        // loose shield.
        Shield.rigidbody.AddForce(new Vector3(Random.Range(0f, 5f),Random.Range(0f, 5f),Random.Range(0f, 5f)),ForceMode.Impulse);
        Shield.rigidbody.AddTorque(new Vector3(Random.Range(0f, 5f),Random.Range(0f, 5f),Random.Range(0f, 5f)),ForceMode.Impulse);
        Shield.AddComponent<Destroyer>();
    }

    //причина отказа от наследования состоит в том что нужно будет 100 раз менять тип BasicEnemy
    //во всех дочерних классах тогда.
    public IEnumerator ChangeVerticalPosition(BasicEnemy enemy)
    {
        // The helper is not a MonoBehaviour, so its coroutine has to be started on this boss.
        StartCoroutine(unitCanChangeVerticalPosition.ChangeVerticalPosition(enemy));    
        yield break;
    }

    //Can't follow composite pattern because MonoBehaviour
    public void ReceiveMagicDamage(BasicEnemy be)
    {
        bossBehaviour.ReceiveMagicDamage(be);
    }
}
