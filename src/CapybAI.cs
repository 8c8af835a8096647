/*
 * A capybara that wanders while the server runs it. It picks ground points near its current target
 * and, once it gets within 1 unit of that target on the horizontal plane, picks another. Kill
 * removes the creature across the network, either directly on the server or through a command when
 * called on a client.
 */
using Mirror;
using UnityEngine;

public class CapybAI : NetworkBehaviour
{
    private UnityEngine.AI.NavMeshAgent agent;
    public Vector3 dest;

    // Start is called before the first frame update
    private void Start()
    {
        if(isServer)
        {
            agent = GetComponent<UnityEngine.AI.NavMeshAgent>();

            // The first target is the spawn position, so the first random offset is measured from
            // where the capybara stands.
            dest = transform.position;
            dest.y = 100;

            NewObjective();

            agent.destination = dest;
        }
    }

    // Update is called once per frame
    private void Update()
    {
        if(isServer)
        {
            // Distance is measured only on x and z, so a height gap between the ground hit point
            // and the agent's pivot does not block arrival.
            if (Vector2.Distance(V3ToV2(transform.position), V3ToV2(dest)) <= 1)
            {
                NewObjective();
            }
            
            
            
            agent.destination = dest;
        }
    }

    private void NewObjective()
    {
        // The int overload of Random.Range excludes its maximum, so each offset is from -10 to 9.
        Vector3 currentDest = dest + new Vector3(Random.Range(-10, 10), 0, Random.Range(-10, 10));
        currentDest.y = 100;

        // The ray starts at y=100 and points down to snap the target to the surface. On a miss,
        // dest stays unchanged and the next arrival check tries again.
        if(Physics.Raycast(currentDest, Vector3.down, out RaycastHit hit))
        {
            dest = hit.point;
        }
    }

    Vector2 V3ToV2(Vector3 vec)
    {
        return new Vector2(vec.x, vec.z);
    }

    public void Kill()
    {
        if(isServer)
            NetworkServer.Destroy(gameObject);
        else
            CmdDestroyObject();
    }

    /// <summary>
    /// With requiresAuthority set to false, any client can ask the server to destroy this creature.
    /// </summary>
    [Command(requiresAuthority = false)]
    void CmdDestroyObject()
    {
        NetworkServer.Destroy(gameObject);
    }
}
