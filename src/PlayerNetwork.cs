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

            foreach(GameObject gameObject in nonLocalObj)
                Destroy(gameObject);
            
            return;
        }

        if(isServer)
        {
            usernameTxt.text = System.Environment.GetCommandLineArgs()[1];
            username = System.Environment.GetCommandLineArgs()[1];
        }
        else
            SetUsername(System.Environment.GetCommandLineArgs()[1]);
    }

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
