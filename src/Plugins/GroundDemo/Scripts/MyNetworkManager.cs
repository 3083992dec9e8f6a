/*
 * Sends the server to the Lobby scene when it starts and to Game on StartGame; each added player
 * triggers a PlayerLobbyStruct broadcast to all clients, with its name always set to None.
 */
using Mirror;
using System.Collections.Generic;
using UnityEngine;

public class MyNetworkManager : NetworkManager
{
    public List<NetworkConnectionToClient> players;

    public override void OnStartServer()
    {
        
        ServerChangeScene("Lobby");
    }

    public override void OnServerSceneChanged(string sceneName)
    {
        
    }

    public override void OnServerAddPlayer(NetworkConnectionToClient conn)
    {
        base.OnServerAddPlayer(conn);
        Debug.Log(conn);
        NetworkServer.SendToAll(new PlayerLobbyStruct() { name = "None" });
    }

    public void StartGame()
    {
        ServerChangeScene("Game");
    }
}
