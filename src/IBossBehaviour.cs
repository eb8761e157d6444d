/// <summary>
/// Contract for reacting to magic damage, given a BasicEnemy argument.
/// </summary>
public interface IBossBehaviour
{
    void ReceiveMagicDamage(BasicEnemy be);
}
