/*
 * Healer boss that summons enemies on a repeating timer and buffs after each summon. Each hit has
 * a 1% chance to make it target itself and buff before the damage lands.
 */
using UnityEngine;

public class Boss_6 : Healer, IBossBehaviour
{
    public float SpawnEnemiesCooldown;
    BossBehaviour bossBehaviour = new BossBehaviour();

    public override bool ReceiveDamage(float _damage, bool _playAnim = true)
    {
        int value = Random.Range(0, 100);
        // Only a value of 0 out of 0–99 triggers, which is a 1% chance.
        if (value == 0)
        {
            Debug.Log(name+" healing himself");
            TargetEnemy = this;
            Attacking();
            DoBaff();
        }

        return base.ReceiveDamage(_damage, _playAnim); 
    }

    public override void Start()
    {
        base.Start();
        DBClassEntity entity = DBManager.Instance[EnemyType.ToString()];
        entity.GetValue("SpawnEnemiesCooldown", out SpawnEnemiesCooldown, 3f);
        // The cooldown, with a default of 3 s, is read once here; the first summon comes after 1
        // s.
        InvokeRepeating("SpawnEnemies", 1f, SpawnEnemiesCooldown);
    }

    public override void Update()
    {
        if (IsDead)
        {
            // Stops the timer once dead; base.Update still runs.
            CancelInvoke("SpawnEnemies");
        }    
        base.Update();
    }

    private void SpawnEnemies()
    {
        // The integer range excludes 4, so each tick spawns one to three Single groups.
        int countOfEnemies = Random.Range(1, 4);
        for (int i = 0; i < countOfEnemies; i++)
            Generator.Instance.GenerateGroup(Generator.Instance.GetScheme("Single"), Generator.Instance.GetEnemyForLevel(LevelStatistics.ActiveLevel), false);
        DoBaff();
    }

    //Can't follow composite pattern because MonoBehaviour
    public void ReceiveMagicDamage(BasicEnemy be)
    {
        bossBehaviour.ReceiveMagicDamage(be);
    }
}
