/*
 * Lets the local player turn into an object they look at. A click casts a 6-unit ray from the
 * camera, skipping the Player layer, and on hitting an Object it moves the camera parent to that
 * object's height. It then sends commands so the server sets the player's object mode, collider
 * size and the index of the object's effect. Each server command returns early unless its target
 * is this same game object.
 */
using Mirror;
using UnityEngine;

public class Metamorfosis : NetworkBehaviour
{
    InputActions input;

    [SerializeField] Transform camParent;
    [SerializeField] Transform cam;
    [SerializeField] Transform VFX;

    Vector3 colliderDimensions;

    int layerMask;

    private void Awake()
    {
        input = new InputActions();
        input.Normal.Click.started += _ => ChangeObject();

        layerMask = ~LayerMask.GetMask("Player");
    }

    public void ChangeObject()
    {
        if (!isLocalPlayer) return;

        if (Physics.Raycast(cam.transform.position, cam.transform.forward, out RaycastHit hit, 6f, layerMask))
        {
            // Only hits whose transform carries an Object component count; anything else is
            // ignored.
            if (hit.transform.GetComponent<Object>() != null)
            {
                //Cache the new object information
                Object obj = hit.transform.GetComponent<Object>();

                //Change player information
                float newLat = obj.latitude;
                colliderDimensions = obj.colliderDimensions;

                //Change on client
                ChangeLatitude(camParent.gameObject, newLat);
                InstantiateVFX(obj);

                //Change on server
                CmdChangeObjectMode(gameObject);
                CmdChangeColliderDimensions(gameObject, colliderDimensions);
            }
        }
    }

    public void ChangeLatitude(GameObject target, float lat)
    {
        // The x and z values come from camParent, not target; ChangeObject passes camParent
        // itself, so only its height changes.
        target.transform.localPosition = new Vector3(camParent.localPosition.x, lat, camParent.localPosition.z);
    }

    [Command]
    public void CmdChangeObjectMode(GameObject target)
    {
        if (!isServer) return;
        if (target != gameObject) return;

        target.GetComponent<PlayerMovement>().NetworkisObject = true;
    }

    public void InstantiateVFX(Object obj)
    {
        int index = GetComponent<PlayerObjects>().FindObject(obj);
        // FindObject returns -1 when no prefab in the list shares the id, and then nothing is
        // sent.
        if (index >= 0) CmdChangeIndex(gameObject, index);
    }

    [Command]
    private void CmdChangeColliderDimensions(GameObject target, Vector3 dimensions)
    {
        if (!isServer) return;
        if (target != gameObject) return;

        target.GetComponent<PlayerMovement>().NetworkcolliderDimensions = dimensions;
    }

    [Command]
    private void CmdChangeIndex(GameObject target, int i)
    {
        if (!isServer) return;
        if (target != gameObject) return;
        if (i < 0) return;

        target.GetComponent<PlayerObjects>().NetworkactiveObjIndex = i;
    }

    void OnEnable()
    {
        input.Enable();
    }

    void OnDisable()
    {
        input.Disable();
    }
}
