/*
 * Turns mouse movement into looking, for the local player only, then clamps pitch. In normal mode
 * yaw turns the player body, and in object mode it turns this transform; pitch always turns this
 * transform. In object mode, holding the rotate action spins the player body at 50 degrees per
 * second while this transform turns by the same amount in the opposite direction.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class MouseLook : MonoBehaviour
{
    float sens = 15;

    InputActions input;

    public Transform playerBody;
    [SerializeField] PlayerMovement pm;


    public float xRotation;
    public float yRotation;

    bool islocalPlayer;

    bool isRotating;
    const float speedRotation = 50f;

    private void Awake()
    {
        input = new InputActions();
        input.Normal.RotateObject.started += _ => isRotating = true;
        input.Normal.RotateObject.canceled += _ => isRotating = false;
    }


    // Start is called before the first frame update
    void Start()
    {
        // Read once at start, so the local-player check stays fixed for this component's life.
        islocalPlayer = pm.isLocalPlayer;

        if (!islocalPlayer) return;

        Cursor.lockState = CursorLockMode.Locked;
    }

    // Update is called once per frame
    void Update()
    {
        if (!islocalPlayer) return;


        float mouseX = Mouse.current.delta.x.ReadValue() * sens * Time.deltaTime;
        float mouseY = Mouse.current.delta.y.ReadValue() * sens * Time.deltaTime;

        if (!pm.isObject)
        {
            playerBody.Rotate(Vector3.up * mouseX, Space.World);
            transform.Rotate(-mouseY, 0f, 0f, Space.Self);
        }
        else
        {
            transform.Rotate(0f, mouseX, 0f, Space.World);
            transform.Rotate(-mouseY, 0f, 0f, Space.Self);
        }

        ClampAngle();

        if (!pm.isObject) return;
        if (!isRotating) return;

        Vector3 rotation = new Vector3(0, speedRotation, 0) * Time.deltaTime;

        pm.Rotate(rotation);
        transform.Rotate(-rotation, Space.World);
    }

    void ClampAngle()
    {
        // Pitch between 25 and 179 is pulled back to 25, and pitch between 180 and 320 is pushed
        // up to 320 (that is, -40); a pitch of 30 rotates by -5.
        if (transform.eulerAngles.x > 25 && transform.eulerAngles.x < 179)
        {
            transform.Rotate(-(transform.eulerAngles.x - 25), 0f, 0f, Space.Self);
        }
        if (transform.eulerAngles.x < 320 && transform.eulerAngles.x > 180)
        {
            transform.Rotate(320 - transform.eulerAngles.x, 0f, 0f, Space.Self);
        }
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
