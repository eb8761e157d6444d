/*
 * Two plain helper classes used by the bosses. BossBehaviour answers magic damage by pushing the
 * enemy back. UnitCanChangeVerticalPosition is a coroutine that moves an enemy sideways to a
 * random x and then restores its movement type and speed. It is not a MonoBehaviour, so the boss
 * has to start it.
 */
using System.Collections;
using UnityEngine;

public class BossBehaviour : IBossBehaviour
{
    const float RIGHT_BORDER = 31f;

    //Can't follow composite pattern because MonoBehaviour
    public void ReceiveMagicDamage(BasicEnemy be)
    {
        PushDebaff pushDebaff = (PushDebaff) be.AddDebaff(EDebaff.PUSH);
        // Pushes by half the remaining gap to z 31: at z 11 the push is 10.
        pushDebaff.PushDistance = (RIGHT_BORDER-be.transform.position.z)/2;
        be.ChangeMovementType(be.BasicMovementType);
    }
}

public class UnitCanChangeVerticalPosition : IUnitCanChangeVerticalPosition
{
    const float VERTICAL_MOVING_SPEED = 5f;

    public IEnumerator ChangeVerticalPosition(BasicEnemy enemy)
    {
        // The new lane is chosen at random between -4.5 and 4.5, and the enemy moves there at
        // speed 5.
        float targetX = Random.Range(-4.5f, 4.5f);
        EMovementType savedMovementType = enemy.State.MovementType;
        float savedMovementSpeed = enemy.State.MovingSpeed;
        enemy.ChangeMovementType(EMovementType.FORWARD);
        enemy.State.MovingSpeed = VERTICAL_MOVING_SPEED;

        Vector3 newStateTarget = new Vector3(targetX, enemy.transform.position.y, enemy.transform.position.z);
        enemy.State.Target = newStateTarget;
        enemy.transform.LookAt(newStateTarget);

        while (Vector3.Distance(enemy.transform.position,enemy.State.Target) >= 0.2f)
        {
            // The target's z follows the enemy's current z each frame, so only x is approached;
            // the loop ends once the enemy is within 0.2 units.
            enemy.State.Target = new Vector3(enemy.State.Target.x, enemy.State.Target.y, enemy.transform.position.z);
            enemy.transform.LookAt(enemy.State.Target);
            yield return null;
        }
        // Restores the movement type and speed saved before the move.
        enemy.ChangeMovementType(savedMovementType);
        enemy.State.MovingSpeed = savedMovementSpeed;
    }
}
