/*
 * Adds one playerData entry under this transform for each PlayerLobbyStruct message received; the
 * message contents are unused.
 */
using Mirror;
using UnityEngine;

public class PlayerLobbyList : MonoBehaviour
{
    [SerializeField] GameObject playerData;

    void Start()
    {
        NetworkClient.RegisterHandler<PlayerLobbyStruct>(UpdateList);
    }

    void UpdateList(PlayerLobbyStruct playerDetails)
    {
        Instantiate(playerData, Vector3.zero, Quaternion.identity, transform);
    }
}
