/*
 * Twin archer boss. The first instance to start clones itself five units further back in z. The
 * clone sees the shared static flag set, so it gets its own life bar and a slightly farther attack
 * line. Attacks alternate: one StartAttackEnemy call walks sideways to a random lane, and the next
 * performs Archer_3's shot. That shot's RegisterShoot hook clears isWalked, so the following call
 * walks again. CheckCanAttack is suspended during the walk.
 */
using System.Collections;
using UnityEngine;

public class Boss_3 : Archer_3, IBossBehaviour
{
    const float DISTANCE_BETWEEN_BROTHERS = 5f;
    /// <summary>
    /// Shared by every instance: false means the next boss to start spawns a brother, true means
    /// the one starting is that brother.
    /// </summary>
    static bool isBrotherCreated = false;
    const float BROTHER_PERCEN_DISTANTION_TO_ATTACK_IMPROVE = 0.05f;

    bool isWalkingHorizontal = false;
    bool isWalked = false;
    BossBehaviour bossBehaviour = new BossBehaviour();
	
    void Start ()
    {
        base.Start();

        if (isBrotherCreated == false)
        {
            var newBrotherBoss = Instantiate(gameObject) as GameObject;
            newBrotherBoss.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + DISTANCE_BETWEEN_BROTHERS);
            newBrotherBoss.transform.parent = Generator.Instance.gameObject.transform;
            isBrotherCreated = true;
        }
        else
        {
            // base.Start has already loaded the threshold, so adding here turns the 0.75 default
            // into 0.8.
            PercentDistantionToAttack += BROTHER_PERCEN_DISTANTION_TO_ATTACK_IMPROVE;
            LifeBar lb = ((GameObject)Instantiate(Generator.Instance.Life)).GetComponent<LifeBar>();
            lb.transform.parent = Generator.Instance.GuiPanel;
            lb.GUICamera = Generator.Instance.GuiCamera;
            lb.MainCamera = Generator.Instance.MainCamera;
            lb.transform.localScale = Vector3.one;
            lb.enabled = false;
            HealthBar = lb;
            HealthBar.UpdatePosition(transform.position + new Vector3(0, 1.2f, -0.6f));
            // Resetting the flag lets a later boss spawn another brother.
            isBrotherCreated = false;
        }
    }

    public override void StartAttackEnemy()
    {
        StartCoroutine(HorizontalWalkAndAttack());              
    }

    private IEnumerator HorizontalWalkAndAttack()
    {
        if (!isWalked)
        {
            // Stays set for the whole walk, so CheckCanAttack leaves position and movement type
            // alone.
            isWalkingHorizontal = true;
            Vector3 needToComePosition = DefineRandomHorizontalPoint();
            transform.LookAt(needToComePosition);
					
            // Samples Walk at a random time between 0 and 1 second, so the clip starts from that
            // pose.
            EnemyAnimation["Walk"].time = Random.Range(0f, 1f);
            EnemyAnimation["Walk"].enabled = true;
            EnemyAnimation.Sample();
            EnemyAnimation["Walk"].enabled = false;
            PlayAnimation("Walk", true, false);
            // Exact equality ends the loop; this works because MoveTowards lands on the target
            // once it is within one step. If another clip took over, Walk is restarted, unless
            // that clip is a death clip, which ends the coroutine.
            while (!transform.position.Equals(needToComePosition))
            {
                transform.position = Vector3.MoveTowards(transform.position, needToComePosition, MovingSpeed * Time.deltaTime);
                transform.LookAt(needToComePosition);
                if (PlayingAnimation != "Walk")
                {
                    if (PlayingAnimation.Contains("Death"))
                        yield break;
                    EnemyAnimation["Walk"].time = Random.Range(0f, 1f);
                    EnemyAnimation["Walk"].enabled = true;
                    EnemyAnimation.Sample();
                    EnemyAnimation["Walk"].enabled = false;
                    PlayAnimation("Walk", true, false);
                }
                yield return null;
            }
            // Turns to face the point at z 0 on its own lane.
            transform.LookAt(new Vector3(transform.position.x, transform.position.y, 0));
            EnemyAnimation.CrossFade("Idle");
            isWalkingHorizontal = false;
            isWalked = true;
        }
        else		
            base.StartAttackEnemy();            
    }

    protected override void CheckCanAttack()
    {
        if (isWalkingHorizontal)
            return;
        base.CheckCanAttack();
    }

    Vector3 DefineRandomHorizontalPoint()
    {
        // randomPosition spans -3 to 3, giving lanes from -4.5 to 4.5 in steps of 1.5. If that
        // lane is the current x, the boss shifts one lane: 4.5 becomes 3, and anything else moves
        // +1.5, so -1.5 becomes 0.
        int randomPosition = 3 - Random.Range(0, 7);
        float needXPosition = randomPosition * 1.5f;
        if (needXPosition.Equals(transform.position.x))
        {
            if (needXPosition.Equals(4.5f))
                needXPosition = 3f;
            else
                needXPosition += 1.5f;
        }
        return new Vector3(needXPosition, transform.position.y, transform.position.z);
    }

    protected override void RegisterShoot()
    {
        isWalked = false;
    }

    //Can't follow composite pattern because MonoBehaviour
    public void ReceiveMagicDamage(BasicEnemy be)
    {
        bossBehaviour.ReceiveMagicDamage(be);
    }
	
}
