/*
 * A boss for a single scene. Each frame it tests two spheres against the player layer and picks
 * patrol, chase or attack. The first chase or attack after patrolling starts the countdowns on
 * both SpawnManagers, and CountDownOn stops them from being started again until patrolling picks a
 * new point or a spawner finishes. When its health falls to zero, it destroys every object tagged
 * "Enemy" and loads the "End" scene.
 */
using UnityEngine.SceneManagement;
using UnityEngine;


public class DeplacementBoss1 : MonoBehaviour
{

    public UnityEngine.AI.NavMeshAgent agent;

    public Transform player;

    public LayerMask whatIsGround, whatIsPlayer;

    public Vector3 walkPoint;
    bool walkPointSet;
    public float walkPointRange;

    public float attackSpeed;
    bool alreadyAttacked;

    public float sightRange, attackRange;
    public bool playerInSigntRange, playerInAttackRange;
    
    public static float HealthBarMax = 100f;
    /// <summary>
    /// Health starts at the static maximum shared by all bosses.
    /// </summary>
    public float Health = HealthBarMax;

    [SerializeField] private Animator Anim;
    public bool CountDownOn = false;
    public SpawnManager sp1;
    public SpawnManager sp2;

    public void takeDamage(float amount)
    {
        Health -= amount;
        // Die runs before LoadScene, so the Enemy-tagged objects are destroyed in the current
        // scene while it is still loaded.
        if(Health <= 0f)
        {
            Die();
            SceneManager.LoadScene("End");
        }
    }

    public void Die()
    {
        // This gathers every active GameObject in the scene and filters them by tag.
        GameObject[] enemies = FindObjectsOfType<GameObject>();
        foreach(GameObject enemy in enemies)
        {
            if(enemy.tag == "Enemy")
            {
                Destroy(enemy);
            }
        }
    }

    public void Awake()
    {
        // The target is the object named "Joueur", looked up once in Awake.
        player = GameObject.Find("Joueur").transform; 
        agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
    }

    private void Update()
    {
       //Check for sight and attack range
        playerInSigntRange = Physics.CheckSphere(transform.position, sightRange, whatIsPlayer);
        playerInAttackRange = Physics.CheckSphere(transform.position, attackRange, whatIsPlayer);

        // The three conditions overlap. If the player is inside attackRange but outside
        // sightRange, which can only happen when attackRange is larger than sightRange, none of
        // the three branches runs that frame.
        if (!playerInSigntRange && !playerInAttackRange) Patroling();
        if (playerInSigntRange && !playerInAttackRange) ChasePlayer();
        if (playerInAttackRange && playerInSigntRange) AttackPlayer();
    }

    private void Patroling()
    {
        agent.speed = 3; 
        if (!walkPointSet) SearchWalkPoint();

        if (walkPointSet)
            agent.SetDestination(walkPoint);

        // Coming within 1 unit of the point clears it, so the next patrol frame picks a new one.
        if ((transform.position - walkPoint).magnitude < 1f)
            walkPointSet = false;
        Anim.SetBool("Run", false);
        Anim.SetBool("patrol", true);
    }
    private void SearchWalkPoint()
    {
        // Clearing the flag here means the next chase or attack starts both spawner countdowns
        // again.
        CountDownOn = false;
        //Calculate random point in range
        float randomZ = Random.Range(-walkPointRange, walkPointRange);
        float randomX = Random.Range(-walkPointRange, walkPointRange);

        // Only x and z are randomized, each within ±walkPointRange, and the height stays at the
        // boss's own height.
        walkPoint = new Vector3(transform.position.x + randomX, transform.position.y, transform.position.z + randomZ);

        // The point is kept only if ground lies within 2 units below it. Otherwise walkPointSet
        // stays false and a new point is tried on the next frame.
        if (Physics.Raycast(walkPoint, -transform.up, 2f, whatIsGround))
            walkPointSet = true;
    }
    private void ChasePlayer()
    {
        agent.speed = 10;
        Anim.SetBool("Run", true);
        Anim.SetBool("patrol", false);
        
        agent.SetDestination(player.position);

        // The two spawners start only once per pursuit, as long as CountDownOn stays true.
        if(CountDownOn == false)
        {
            CountDownOn = true;
            sp1.ToStart();
            sp2.ToStart();
        }
       
    }
    private void AttackPlayer()
    {   
        //Make sure enemy doesn't move
        agent.SetDestination(transform.position);
        if(CountDownOn == false)
        {
            CountDownOn = true;
            sp1.ToStart();
            sp2.ToStart();
        }
        transform.LookAt(player);

        // The alreadyAttacked flag limits attacks to one per attackSpeed seconds. Here it only
        // times the cooldown and deals no damage.
        if (!alreadyAttacked)
        {
            alreadyAttacked = true;
            Invoke(nameof(ResetAttack), attackSpeed);
        }
        Anim.SetBool("Run", false);
        Anim.SetBool("patrol", false);
    }
    private void ResetAttack()
    {
        alreadyAttacked = false;
    }
    /// <summary>
    /// In the editor, the attack range is drawn in red and the sight range in yellow while the boss
    /// is selected.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, attackRange);
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, sightRange);
    }
}
