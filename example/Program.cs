// The start: does Unity's part. Builds the scenes, reads a command a line, runs a frame after each, prints the result.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Mirror;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;

// Invariant culture lets float.Parse read dotted numbers and makes the :F2 values print with a dot
// on any machine, as the tests' patterns expect.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

// Menu, lobby list and its row prefab, player list.
var menu = new GameObject("Menu");
var network = menu.AddComponent<MyNetworkManager>();
var lobbyList = new GameObject("LobbyList");
var row = new GameObject("LobbyItem");
var nameField = menu.AddComponent<TMP_InputField>();
// Set writes private serialized fields by name. The row passed as lobbyItem is never woken; its
// two text components are added in this order, and the status line joins a row's texts in that
// same order, e.g. "Alpha 1".
var controller = Set(menu.AddComponent<MenuController>(), "lobbyListParent", lobbyList, "inputNameLobby", nameField, "lobbyItem",
    Set(row.AddComponent<LobbyItemMenu>(), "lobbyNameText", row.AddComponent<TextMeshProUGUI>(), "playerCountText", row.AddComponent<TextMeshProUGUI>()));
var playerList = new GameObject("PlayerLobbyList");
Set(playerList.AddComponent<PlayerLobbyList>(), "playerData", new GameObject("PlayerRow"));

// A floor, a wall behind the spawn point, two props in front.
GameObject floor = Make("Floor", null, 0, -0.5f, 0, new Vector3(20, 1, 20)), wall = Make("Wall", null, 0, 1, -1.6f, new Vector3(10, 4, 0.2f));
GameObject[] props = { Prop("Barrel", 1.5f, 0.8f, new Vector3(0.8f, 1.2f, 0.8f)), Prop("Crate", -1.5f, 0.5f, new Vector3(1, 1, 1)) };

// The player prefab, on the "Player" layer.
GameObject player = Make("Player", null, 0, 0, 0, new Vector3(1, 2, 1)), pivot = Make("CameraPivot", player, 0, 1.5f, 0), cam = Make("Camera", pivot, 0, 0, -4);
// Creation order fixes the indices the player line reads: the pivot is the player's child 0, with
// the camera as its child 0, and the VFX parent, holding PlayerLook, is child 2.
GameObject ground = Make("GroundCheck", player, 0, 0, 0), vfx = Make("VFXParent", player, 0, 0, 0);
Make("PlayerLook", vfx, 0, 0, 0);
// Layer 1 is "Player" in LayerMask.GetMask's list, so a raycast masked with GetMask("Player") sees
// only the player's box; everything else stays on layer 0.
player.layer = 1;
player.AddComponent<Rigidbody>();
var box = player.GetComponent<BoxCollider>();
// With a height of 2, a centre one unit up makes the box run from the feet, y 0, to y 2.
box.center = Vector3.up;
var movement = Set(player.AddComponent<PlayerMovement>(), "camParent", pivot.transform, "colliderText", player.AddComponent<TextMeshProUGUI>(), "m_collider", box, "groundCheck", ground.transform);
Set(player.AddComponent<PlayerObjects>(), "listObjects", props, "VFXParent", vfx.transform);
Set(player.AddComponent<Metamorfosis>(), "camParent", pivot.transform, "cam", cam.transform);
Set(pivot.AddComponent<MouseLook>(), "playerBody", player.transform, "pm", movement);
Set(pivot.AddComponent<CameraCheck>(), "cam", cam.transform);
Set(ground.AddComponent<CheckGround>(), "pm", movement);
// The prefab is left out of the wake list below, so it is not live: only a copy made by
// Instantiate, which wakes it, gets frame calls or is found by FindObjectOfType.
network.playerPrefab = player;

foreach (GameObject go in new[] { menu, lobbyList, playerList, floor, wall }.Concat(props)) MonoBehaviour.Wake(go);
MonoBehaviour.Frame();

PlayerMovement pm = null; // the local player, once hosting spawns it
bool rotating = false;
string line;
while ((line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    string[] w = line.Split(' ');
    // A missing or non-numeric word throws, and nothing catches it.
    float Arg(int i) => float.Parse(w[i]);
    int frames = 1;
    switch (w[0])
    {
        case "name": nameField.text = line.Substring(5); break;
        case "create": controller.MyCreateLobby(); break;
        case "find": controller.MyFindLobbies(); break;
        case "join": lobbyList.transform.GetChild(int.Parse(w[1])).GetComponent<LobbyItemMenu>().OnClick(); break;
        case "leave": InputAction.Press("LeaveLobby"); break;
        case "start": network.StartGame(); break;
        // A zero vector releases Walk instead of pressing it; this case must stay above the plain
        // walk case to be reached.
        case "walk" when Arg(1) == 0 && Arg(2) == 0: InputAction.Release("Walk"); break;
        case "walk": InputAction.Press("Walk", new Vector2 { x = Arg(1), y = Arg(2) }); break;
        // The delta is zeroed again after this command's frames, so it acts on them only.
        case "look": (Mouse.current.delta.x.value, Mouse.current.delta.y.value) = (Arg(1), Arg(2)); break;
        // The guard assigns as it tests, so rotate commands alternate: press, release, press.
        case "rotate" when rotating = !rotating: InputAction.Press("RotateObject"); break;
        case "rotate": InputAction.Release("RotateObject"); break;
        case "click": InputAction.Press("Click"); break;
        case "jump": InputAction.Press("Jump"); break;
        // Sends the ground check its trigger messages by hand, with the floor's collider; before
        // any player is found, pm is null and nothing is sent.
        case "land" or "lift": pm?.groundCheck.gameObject.SendMessage(w[0] == "land" ? "OnTriggerEnter" : "OnTriggerExit", floor.GetComponent<BoxCollider>()); break;
        case "wait": frames = int.Parse(w[1]); break;
        default: Console.WriteLine("unknown command: " + line); break;
    }
    for (int i = 0; i < frames; i++) MonoBehaviour.Frame();
    Mouse.current.delta.x.value = Mouse.current.delta.y.value = 0;

    var rows = Enumerable.Range(0, lobbyList.transform.childCount).Select(i => string.Join(" ", lobbyList.transform.GetChild(i).gameObject.components.OfType<TextMeshProUGUI>().Select(t => t.text)));
    Console.WriteLine($"scene={NetworkManager.networkSceneName} lobbies=[{string.Join("; ", rows)}] players={playerList.transform.childCount} address={network.networkAddress} server={NetworkServer.active} client={NetworkClient.active} cursor={Cursor.lockState}");
    // pm is looked up afresh after each command, and the player line prints only once a player
    // exists.
    if ((pm = MonoBehaviour.FindObjectOfType<PlayerMovement>()) == null) continue;
    Transform p = pm.transform.GetChild(0), c = p.GetChild(0);
    BoxCollider b = pm.GetComponent<BoxCollider>();
    Console.WriteLine($"player yaw={pm.transform.eulerAngles.y:F2} pitch={p.eulerAngles.x:F2} view={p.eulerAngles.y:F2} velocity={pm.GetComponent<Rigidbody>().velocity} grounded={pm.isGrounded} camera={Vector3.Distance(c.position, p.position):F2} height={p.localPosition.y:F2} object={pm.isObject} collider={b.size} centre={b.center} text={pm.GetComponent<TextMeshProUGUI>().text} look={pm.transform.GetChild(2).GetChild(0).gameObject.name}");
}

// Sets serialized fields by name, as the scene loader would.
static T Set<T>(T target, params object[] fields)
{
    // Fields come as name, value pairs looked up on typeof(T), the static type; a name not found
    // there gives null, and SetValue then throws.
    for (int i = 0; i < fields.Length; i += 2)
        typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, fields[i + 1]);
    return target;
}

static GameObject Make(string name, GameObject parent, float x, float y, float z, Vector3 box = default)
{
    var go = new GameObject(name);
    go.transform.parent = parent?.transform;
    go.transform.localPosition = new Vector3(x, y, z);
    if (box.x > 0) go.AddComponent<BoxCollider>().size = box;
    return go;
}

static GameObject Prop(string id, float x, float latitude, Vector3 size)
{
    // Every prop gets the same 1×2×1 collider at y 1, z 1.5; size only sets its
    // colliderDimensions.
    GameObject go = Make(id, null, x, 1, 1.5f, new Vector3(1, 2, 1));
    Set(go.AddComponent<Object>(), "id", id, "latitude", latitude, "colliderDimensions", size, "vfx", new GameObject(id + "Look"));
    return go;
}
