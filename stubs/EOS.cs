// Stand-in for the EOS SDK's lobby types and the EOS transport's EOSLobby; a list stands in for the lobby service.
using System.Collections.Generic;
using System.Linq;
using Epic.OnlineServices.Lobby;
using UnityEngine;

namespace Epic.OnlineServices.Lobby
{
    public enum LobbyPermissionLevel { Publicadvertised }
    public class LobbyDetailsGetMemberCountOptions { }

    public class AttributeDataValue
    {
        public string AsUtf8;
        public static implicit operator AttributeDataValue(string value) => new AttributeDataValue { AsUtf8 = value };
    }

    public class AttributeData
    {
        public string Key;
        public AttributeDataValue Value;
    }

    public class Attribute { public AttributeData Data; }
    public class LobbyDetailsCopyAttributeByKeyOptions { public string AttrKey; }

    public class LobbyDetails
    {
        internal List<Attribute> attributes;
        internal List<string> members = new List<string>();
        public void CopyAttributeByKey(LobbyDetailsCopyAttributeByKeyOptions options, out Attribute attribute) => attribute = attributes.Find(a => a.Data.Key == options.AttrKey);
        public uint GetMemberCount(LobbyDetailsGetMemberCountOptions options) => (uint)members.Count;
    }
}

public class EOSLobby : MonoBehaviour
{
    static List<LobbyDetails> lobbies = new List<LobbyDetails>();
    string userId = System.Guid.NewGuid().ToString("N");
    LobbyDetails lobby;

    public string[] AttributeKeys = { "lobby_name" };
    public event System.Action<List<Attribute>> CreateLobbySucceeded, JoinLobbySucceeded;
    public event System.Action<List<LobbyDetails>> FindLobbiesSucceeded;
    public event System.Action LeaveLobbySucceeded;

    public void CreateLobby(uint maxConnections, LobbyPermissionLevel permission, bool presence, AttributeData[] data)
    {
        // Every call here answers at once and raises its event inside the call, where the EOS SDK
        // runs its callbacks later, during a platform tick; lobbies is a static list shared by
        // every EOSLobby.
        lobbies.Add(lobby = new LobbyDetails { members = { userId } });
        lobby.attributes = data.Append(new AttributeData { Key = "host_address", Value = userId }).Select(d => new Attribute { Data = d }).ToList();
        CreateLobbySucceeded?.Invoke(lobby.attributes);
    }

    public void FindLobbies(uint maxResults) => FindLobbiesSucceeded?.Invoke(lobbies.Take((int)maxResults).ToList());

    public void JoinLobby(LobbyDetails details, string[] attributeKeys, bool presence)
    {
        (lobby = details).members.Add(userId);
        JoinLobbySucceeded?.Invoke(lobby.attributes);
    }

    // A lobby that its owner leaves is gone.
    public void LeaveLobby()
    {
        if (lobby == null) return;
        if (lobby.members[0] == userId) lobbies.Remove(lobby);
        lobby.members.Remove(userId);
        lobby = null;
        LeaveLobbySucceeded?.Invoke();
    }
}
