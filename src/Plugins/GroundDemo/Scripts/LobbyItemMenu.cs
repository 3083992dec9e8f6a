/*
 * A lobby row: UpdateData stores the lobby's details and shows its name and player count; OnClick
 * passes those details to MyJoinLobby of the first MenuController found.
 */
using Epic.OnlineServices.Lobby;
using TMPro;
using UnityEngine;

public class LobbyItemMenu : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI lobbyNameText;
    [SerializeField] TextMeshProUGUI playerCountText;

    LobbyDetails details;

    public void UpdateData(LobbyDetails details, string[] attributeKeys, string name, int playerCount)
    {
        this.details = details;
        lobbyNameText.text = name;
        playerCountText.text = playerCount.ToString();
    }

    public void OnClick()
    {
        FindObjectOfType<MenuController>().MyJoinLobby(details);
    }
}
