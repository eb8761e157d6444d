/*
 * Footman boss that passes magic damage to a shared BossBehaviour.
 */
using UnityEngine;

public class Boss_2 : Footman, IBossBehaviour
{
    BossBehaviour bossBehaviour = new BossBehaviour();

    public void ReceiveMagicDamage(BasicEnemy be)
    {
            
        bossBehaviour.ReceiveMagicDamage(be);
    }
}
