/*
 * A network manager that fills the server with capypyAmount capybaras at mobSpawnPoint when the
 * server starts. When a client connects, it plays a sound and registers the boss, phaco and
 * capybara prefabs so the client can recreate server-spawned copies. The enemy AI uses the killed
 * counter to count kills.
 */
using Mirror;
using UnityEngine;
using UnityEngine.Events;

public class CustomNetworkManager : NetworkManager
{
    public GameObject capybara;

    public GameObject phaco;

    public GameObject boss;
    
    public int capypyAmount = 1000;

    public Transform mobSpawnPoint;
    
    public int killed;

    public bool bossSpawn;

    public AudioSource newChallenger;
    
    public AudioClip newChallengerAudio;
    
    public override void OnStartServer()
    {
        base.OnStartServer();
        for(int i = 0; i < capypyAmount; i++)
        {
            // Each copy is instantiated and then spawned, so it exists on the server first and is
            // then sent to clients.
            NetworkServer.Spawn(Instantiate(capybara, mobSpawnPoint.position, Quaternion.identity));
        }
    }

    public override void OnClientConnect()
    {
        newChallenger.Play();
        // The prefabs are registered before base.OnClientConnect so the spawn messages that follow
        // can be matched to them.
        NetworkClient.RegisterPrefab(boss);
        NetworkClient.RegisterPrefab(phaco);
        NetworkClient.RegisterPrefab(capybara);
        base.OnClientConnect();
    }
}
