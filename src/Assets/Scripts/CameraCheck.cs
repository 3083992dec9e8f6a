/*
 * Pulls a camera in when geometry lies between it and this object: each frame a ray toward the
 * camera, ignoring the Player layer, sets the camera's local offset along its starting direction.
 */
using UnityEngine;

public class CameraCheck : MonoBehaviour
{
    [SerializeField] Transform cam = null;
    public float latitude = 2.12f;
    float initialDistance;

    Vector3 direction;

    public float lastLat;
    Vector3 lastPosition;

    int masks;

    // Start is called before the first frame update
    void Start()
    {
        initialDistance = Vector3.Distance(cam.position, transform.position);
        direction = cam.transform.localPosition.normalized;

        lastLat = latitude;
        lastPosition = transform.localPosition;

        masks = ~LayerMask.GetMask("Player");
    }

    // Update is called once per frame
    void Update()
    {
        if (cam == null) return;

        if (Physics.Raycast(transform.position, cam.transform.position - transform.position, out RaycastHit hit, initialDistance, masks))
        {
            // A hit at 2.0 units places the camera at 1.9, just in front of the surface.
            cam.transform.localPosition = direction * (hit.distance - 0.1f);
        }
        else
        {
            cam.transform.localPosition = direction * initialDistance;
        }
    }
}
