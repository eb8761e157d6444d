using System.Collections;
using UnityEngine;

public class Boss_1 : Warder_2 , IBossBehaviour, IUnitCanChangeVerticalPosition
{
    [SerializeField]
    private int hitCount = 0;
    UnitCanChangeVerticalPosition unitCanChangeVerticalPosition = new UnitCanChangeVerticalPosition();
    BossBehaviour bossBehaviour = new BossBehaviour();
	
    public override bool ReceiveDamage(float _damage, bool _playAnim = true)
    {
		bool answer = base.ReceiveDamage(_damage, _playAnim);
        if (!IsDead)
        {
            if (hitCount < 7)
            {
                hitCount++;
                if (hitCount == 7)
                {
                    hitCount = 0;
                    StartCoroutine(ChangeVerticalPosition(this));
                }
            }
        }
		return answer;
    }

    //причина отказа от наследования состоит в том что нужно будет везде менять тип BasicEnemy на другой тип
    public IEnumerator ChangeVerticalPosition(BasicEnemy enemy)
    {
        StartCoroutine(unitCanChangeVerticalPosition.ChangeVerticalPosition(enemy));    
        yield break;
    }
    //Can't follow composite pattern because MonoBehaviour
    public void ReceiveMagicDamage(BasicEnemy be)
    {
        bossBehaviour.ReceiveMagicDamage(be);
    }
}
