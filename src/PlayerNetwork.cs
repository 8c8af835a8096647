/*
 * Sets up each networked player object. On copies that belong to other players, the listed
 * behaviours and objects are destroyed so that only the local player keeps its controls. The local
 * player takes its username from the first command-line argument, or uses "Player" if there is
 * none. The server stores the name in a SyncVar, setting it directly on a host or receiving it
 * through a Command from a client. Every copy copies the name into its label each frame.
 */
using Mirror;
using UnityEngine;
using TMPro;

public class PlayerNetwork : NetworkBehaviour
{
    public Behaviour[] nonLocalBh;
    public GameObject[] nonLocalObj;
    
    public TextMeshProUGUI usernameTxt;
    [SyncVar] public string username;

    private void Start()
    {
        if(!isLocalPlayer)
        {
            foreach(Behaviour behaviour in nonLocalBh)
                Destroy(behaviour);

            // The loop variable shadows the component's gameObject property, so each listed object
            // is destroyed, not the player object itself.
            foreach(GameObject gameObject in nonLocalObj)
                Destroy(gameObject);
            
            return;
        }

        string[] args = System.Environment.GetCommandLineArgs();
        // args[0] is the program path, so args[1] is the first argument the user passed.
        string newUsername = args.Length > 1 ? args[1] : "Player";
        // The host writes the SyncVar and its own label directly, since SyncVar changes made on
        // the server are sent to clients.
        if(isServer)
        {
            usernameTxt.text = newUsername;
            username = newUsername;
        }
        else
            SetUsername(newUsername);
    }

    /// <summary>
    /// This Command runs on the server for the player who owns this object, and its change reaches
    /// clients through the SyncVar.
    /// </summary>
    [Command]
    public void SetUsername(string newUsername)
    {
        username = newUsername;
    }

    private void Update()
    {
        usernameTxt.text = username;
    }
}
