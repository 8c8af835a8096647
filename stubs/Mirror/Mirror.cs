// Stand-in for Mirror, the networking library (not Mirror itself): one process is the host, that is
// the server and the local client at once, so commands and RPCs run where they are called.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mirror
{
    public class CommandAttribute : Attribute
    {
        public bool requiresAuthority = true;
    }

    public class ClientRpcAttribute : Attribute { }
    public class SyncVarAttribute : Attribute { }

    public class NetworkBehaviour : MonoBehaviour
    {
        public bool isServer => NetworkServer.active;
        public bool isLocalPlayer => ReferenceEquals(gameObject, NetworkClient.localPlayer);
    }

    public static class NetworkServer
    {
        public static bool active { get; internal set; }

        // The host already holds the object: there is no remote client to send it to.
        public static void Spawn(GameObject obj) { }
        public static void Destroy(GameObject obj) => UnityEngine.Object.Destroy(obj);
        public static void Shutdown() => active = false;
    }

    public static class NetworkClient
    {
        public static readonly Dictionary<uint, GameObject> prefabs = new();
        internal static GameObject localPlayer;

        public static void RegisterPrefab(GameObject prefab) => prefabs[(uint)prefab.GetHashCode()] = prefab;

        internal static void Reset()
        {
            NetworkServer.active = false;
            localPlayer = null;
            prefabs.Clear();
        }
    }

    public class NetworkManager : MonoBehaviour
    {
        public GameObject playerPrefab;

        public void StartHost()
        {
            NetworkServer.active = true;
            OnStartServer();
            OnClientConnect();
        }

        public virtual void OnStartServer() { }

        // Spawns this client's player.
        public virtual void OnClientConnect() => NetworkClient.localPlayer = Instantiate(playerPrefab);
    }
}
