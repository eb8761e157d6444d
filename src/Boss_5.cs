/*
 * Wizard boss that may reposition when hit: 10% of hits teleport it and another 10% send it on a
 * dash to a random spot, both before the damage is applied.
 */
using System.Collections;
using UnityEngine;

public class Boss_5 : Wizard, IBossBehaviour
{
    BossBehaviour bossBehaviour = new BossBehaviour();

    public override bool ReceiveDamage(float _damage, bool _playAnim = true)
    {
        int randomValue = Random.Range(0, 100);
        if (randomValue < 10)
            ChangeMovementType(EMovementType.TELEPORT);
        else if (randomValue < 20)
                StartCoroutine(FastChangePosition());

        return base.ReceiveDamage(_damage, _playAnim);
    }

    IEnumerator FastChangePosition()
    {					
        float curMoveSpeed = State.MovingSpeed;
        ChangeMovementType(EMovementType.FORWARD);
        // Target x is an integer from -4 to 3, and z is from 15 to 20.
        State.Target = new Vector3(Random.Range(-4, 4), -1, Random.Range(15f, 20f));
        transform.LookAt(State.Target);
        // Waits until the movement type leaves FORWARD, then one more frame. Unless the boss is
        // dead, it walks FORWARD again at the saved speed.
        while (State.MovementType == EMovementType.FORWARD)
            yield return null;
        yield return null;
        if (IsDead)
            yield break;
        ChangeMovementType(EMovementType.FORWARD);
        State.MovingSpeed = curMoveSpeed;      
    }

    //Can't follow composite pattern because MonoBehaviour
    public void ReceiveMagicDamage(BasicEnemy be)
    {
        bossBehaviour.ReceiveMagicDamage(be);
    }
}
