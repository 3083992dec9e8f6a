/*
 * Drives the lobby menu on top of EOSLobby: buttons create, find, join and leave lobbies, and the
 * success events, subscribed only while enabled, start or stop Mirror networking. Creating a lobby
 * stores the typed name under the first attribute key and starts a host. Joining uses the
 * host_address attribute as the client address, and leaving stops host and client and frees the
 * cursor. Found lobbies rebuild the list of menu items.
 */
using System.Collections.Generic;
using UnityEngine;
using Epic.OnlineServices.Lobby;
using Mirror;
using TMPro;
using UnityEngine.InputSystem;

public class MenuController : EOSLobby
{
    //EOS Lobby Setup
    string lobbyName = "My Lobby";
    [SerializeField] LobbyItemMenu lobbyItem;
    [SerializeField] GameObject lobbyListParent;
    [SerializeField] TMP_InputField inputNameLobby;
    List<LobbyDetails> foundLobbies = new List<LobbyDetails>();

    //Throwing lobby data in
    List<Epic.OnlineServices.Lobby.Attribute> lobbyData = new List<Epic.OnlineServices.Lobby.Attribute>();

    InputActions input;

    private void Awake()
    {
        input = new InputActions();
        input.Normal.LeaveLobby.started += _ => MyLeaveLobby();
    }

    void OnEnable()
    {
        CreateLobbySucceeded += OnCreateLobbySuccess;
        JoinLobbySucceeded += OnJoinLobbySuccess;
        FindLobbiesSucceeded += OnFindLobbiesSuccess;
        LeaveLobbySucceeded += OnLeaveLobbySuccess;
        input.Enable();
    }

    void OnDisable()
    {
        CreateLobbySucceeded -= OnCreateLobbySuccess;
        JoinLobbySucceeded -= OnJoinLobbySuccess;
        FindLobbiesSucceeded -= OnFindLobbiesSuccess;
        LeaveLobbySucceeded -= OnLeaveLobbySuccess;
        input.Disable();
    }

    void OnCreateLobbySuccess(List<Epic.OnlineServices.Lobby.Attribute> attributes)
    {
        lobbyData = attributes;
        GetComponent<NetworkManager>().StartHost();
    }

    void OnJoinLobbySuccess(List<Epic.OnlineServices.Lobby.Attribute> attributes)
    {
        lobbyData = attributes;

        NetworkManager nm = GetComponent<NetworkManager>();
        // The joined lobby's host_address attribute supplies the address the client connects to.
        nm.networkAddress = attributes.Find(x => x.Data.Key == "host_address").Data.Value.AsUtf8;
        nm.StartClient();
    }

    void OnFindLobbiesSuccess(List<LobbyDetails> lobbiesFound)
    {
        foundLobbies = lobbiesFound;

        Debug.Log($"{lobbiesFound.Count} lobbies founded!");

        UpdateLobbyList();
    }

    void OnLeaveLobbySuccess()
    {
        NetworkManager nm = GetComponent<NetworkManager>();
        // Both host and client are stopped, so the same handler serves whichever role this
        // instance had.
        nm.StopHost();
        nm.StopClient();

        Cursor.lockState = CursorLockMode.None;
        Debug.Log("Servidor Terminado");
    }

    void CreateLobbyCallback()
    {
    }

    public void MyCreateLobby()
    {
        lobbyName = inputNameLobby.text;
        // Allows up to 4 members with public advertised permission; the name is stored under
        // AttributeKeys[0], which UpdateLobbyList reads back.
        CreateLobby(4, Epic.OnlineServices.Lobby.LobbyPermissionLevel.Publicadvertised, false, new AttributeData[] { new AttributeData { Key = AttributeKeys[0], Value = lobbyName } });
    }

    public void MyFindLobbies()
    {
        FindLobbies(100);
    }

    public void MyJoinLobby(LobbyDetails details)
    {
        JoinLobby(details, AttributeKeys, false);
    }

    public void MyLeaveLobby()
    {
        LeaveLobby();
    }

    void UpdateLobbyList()
    {
        //Clear list
        for (int i = 0; i < lobbyListParent.transform.childCount; i++)
        {
            // Destroy takes effect at the end of the frame, so child indices stay stable while
            // this loop runs.
            Destroy(lobbyListParent.transform.GetChild(i).gameObject);
        }

        foreach (LobbyDetails det in foundLobbies)
        {
            LobbyItemMenu item = Instantiate(lobbyItem, Vector3.zero, Quaternion.identity, lobbyListParent.transform);

            Epic.OnlineServices.Lobby.Attribute lobbyNameAttribute;
            det.CopyAttributeByKey(new LobbyDetailsCopyAttributeByKeyOptions() { AttrKey = AttributeKeys[0], }, out lobbyNameAttribute);

            // Names longer than 30 characters keep their first 27 characters, trimmed, plus "...",
            // so a 35-character name shows as at most 30 characters.
            string nameStr = lobbyNameAttribute.Data.Value.AsUtf8.Length > 30 ? lobbyNameAttribute.Data.Value.AsUtf8.Substring(0, 27).Trim() + "..." : lobbyNameAttribute.Data.Value.AsUtf8;

            int playerCount = (int)det.GetMemberCount(new LobbyDetailsGetMemberCountOptions());

            item.UpdateData(det, AttributeKeys, nameStr, playerCount );
        }
    }
}
