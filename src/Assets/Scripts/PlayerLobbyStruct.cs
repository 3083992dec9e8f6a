/*
 * A network message holding one player name, sent as a struct.
 */
using Mirror;

public struct PlayerLobbyStruct : NetworkMessage
{
    public string name;
}
