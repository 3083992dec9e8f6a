// Stand-in for Mirror, in one process: the host is server and client.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Mirror;

public interface NetworkMessage { }
public class CommandAttribute : Attribute { }
public class NetworkConnectionToClient { }
public class SyncVarAttribute : Attribute { public string hook; }
public class NetworkBehaviour : MonoBehaviour { public bool isServer, isLocalPlayer, hasAuthority; }

public static class NetworkServer
{
    public static bool active;

    public static void SendToAll<T>(T message) where T : struct, NetworkMessage
    {
        if (NetworkClient.handlers.TryGetValue(typeof(T), out Delegate handler)) ((Action<T>)handler)(message);
    }
}

public static class NetworkClient
{
    public static bool active;
    internal static Dictionary<Type, Delegate> handlers = new Dictionary<Type, Delegate>();
    public static void RegisterHandler<T>(Action<T> handler) where T : struct, NetworkMessage => handlers[typeof(T)] = handler;
}

public class NetworkManager : MonoBehaviour
{
    public static string networkSceneName;
    public string networkAddress = "localhost";
    public GameObject playerPrefab;

    public void StartHost()
    {
        NetworkServer.active = true;
        OnStartServer();
        StartClient();
        // The player is added inside StartHost; in Mirror, that waits for the host client to
        // connect and ask for a player.
        OnServerAddPlayer(new NetworkConnectionToClient());
    }

    public void StartClient() => NetworkClient.active = true;
    public void StopClient() => NetworkClient.active = false;
    public void StopHost() => NetworkServer.active = NetworkClient.active = false;

    public void ServerChangeScene(string newSceneName)
    {
        networkSceneName = newSceneName;
        // No scene is loaded; Mirror calls this only once loading has finished.
        OnServerSceneChanged(newSceneName);
    }

    public virtual void OnStartServer() { }
    public virtual void OnServerSceneChanged(string sceneName) { }

    public virtual void OnServerAddPlayer(NetworkConnectionToClient conn)
    {
        GameObject player = Instantiate(playerPrefab, playerPrefab.transform.position, playerPrefab.transform.rotation, null);
        foreach (NetworkBehaviour b in player.components.OfType<NetworkBehaviour>()) b.isServer = b.isLocalPlayer = b.hasAuthority = true;
    }
}
