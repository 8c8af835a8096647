/*
 * Enemy AI that runs only on the server. Each frame it picks the nearest object tagged "Player",
 * tests sight and attack spheres, and then patrols, chases or attacks. An attack deals
 * attackDamages to the target's Stats and then waits attackSpeed seconds before the next one. Kill
 * counts the kill in the network manager and destroys the enemy across the network. A boss enemy
 * also shows the end screen on clients through the Win RPC and on the server through
 * PauseMenu.End.
 */
using System;
using Mirror;
using UnityEngine;

public class Deplacements : NetworkBehaviour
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
    public int attackDamages = 15;

    public bool isBoss;
    
    GameObject[] players;

    public void Awake()
    {
        agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
    }

    private void Update()
    {
        if(isServer)
        {
            // The player list is rebuilt every frame, so players who join or leave are taken into
            // account.
            players = GameObject.FindGameObjectsWithTag("Player");

            float minDist = float.MaxValue;
            foreach(GameObject checkPlayer in players)
            {
                // Trace: with players at distances 8 and 3, minDist goes from MaxValue to 8 and
                // then to 3, and the player at distance 3 becomes the target. If the list is
                // empty, player keeps its previous value.
                if(Vector3.Distance(checkPlayer.transform.position, transform.position) < minDist)
                {
                    minDist = Vector3.Distance(checkPlayer.transform.position, transform.position);
                    player = checkPlayer.transform;
                }
            }

            //Check for sight and attack range
            playerInSigntRange = Physics.CheckSphere(transform.position, sightRange, whatIsPlayer);
            playerInAttackRange = Physics.CheckSphere(transform.position, attackRange, whatIsPlayer);

            if (!playerInSigntRange && !playerInAttackRange) Patroling();
            // The null checks skip chasing and attacking until a player has been found at least
            // once.
            if (player != null && playerInSigntRange && !playerInAttackRange) ChasePlayer();
            if (player != null && playerInAttackRange && playerInSigntRange) AttackPlayer();
        }
    }

    private void Patroling()
    {
        agent.speed = 3;

        if (!walkPointSet) SearchWalkPoint();

        if (walkPointSet)
            agent.SetDestination(walkPoint);

        // Coming within 1 unit of the walk point clears it so that a new point is chosen.
        if ((transform.position - walkPoint).magnitude < 1f)
            walkPointSet = false;
    }

    private void SearchWalkPoint()
    {
        //Calculate random point in range
        float randomZ = UnityEngine.Random.Range(-walkPointRange, walkPointRange);
        float randomX = UnityEngine.Random.Range(-walkPointRange, walkPointRange);

        walkPoint = new Vector3(transform.position.x + randomX, transform.position.y, transform.position.z + randomZ);

        // The candidate point is accepted only if ground lies within 2 units below it. Otherwise
        // the search repeats on the next patrol frame.
        if (Physics.Raycast(walkPoint, -transform.up, 2f, whatIsGround))
            walkPointSet = true;
    }

    private void ChasePlayer()
    {
        agent.speed = 10;
        agent.SetDestination(player.position);
    }
    private void AttackPlayer()
    {   
        //Make sure enemy doesn't move
        agent.SetDestination(transform.position);

        transform.LookAt(player);

        if (!alreadyAttacked)
        {
            alreadyAttacked = true;
            // Damage is applied on the server to the Stats component of the nearest player chosen
            // above.
            player.GetComponent<Stats>().TakeDamage(attackDamages);
            Invoke(nameof(ResetAttack), attackSpeed);
        }
    }

    public void Kill()
    {
        if(isServer)
        {
            // For a boss, Win tells the clients to show the end screen, and End is also called on
            // the server's own PauseMenu.
            if(isBoss)
            {
                Win();
                FindObjectOfType<PauseMenu>().End();
            }

            // The kill counter is kept on the network manager found in the scene.
            FindObjectOfType<CustomNetworkManager>().killed++;
            NetworkServer.Destroy(gameObject);
        }
        else
            CmdDestroyObject();
    }

    /// <summary>
    /// Because this is a ClientRpc, calling it on the server runs End on each connected client.
    /// </summary>
    [ClientRpc]
    void Win()
    {
        FindObjectOfType<PauseMenu>().End();
    }

    /// <summary>
    /// With requiresAuthority set to false, any client can request the kill, and the server then
    /// follows the same steps as the server branch of Kill.
    /// </summary>
    [Command(requiresAuthority = false)]
    void CmdDestroyObject()
    {
        if (isBoss)
        {
            Win();
            FindObjectOfType<PauseMenu>().End();
        }

        FindObjectOfType<CustomNetworkManager>().killed++;

        NetworkServer.Destroy(gameObject);

    }

    private void ResetAttack()
    {
        alreadyAttacked = false;
    }
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, attackRange);
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, sightRange);
    }
}
