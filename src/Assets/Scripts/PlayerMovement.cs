/*
 * Moves the local player with a Rigidbody using camera-relative walk input, and holds the
 * networked object-mode flag and collider size. Remote copies destroy their camera on start. When
 * colliderDimensions changes, through the SyncVar hook or the NetworkcolliderDimensions setter,
 * the box collider is resized with its base kept at local y 0, and the size is shown as text.
 */
using Mirror;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerMovement : NetworkBehaviour
{
    InputActions inputs;

    float speed = 9;

    [SerializeField] GameObject _camera;
    [SerializeField] Transform camParent;

    Rigidbody rb;
    public Vector3 velocity;

    const float groundDistance = 0.05f;
    public LayerMask floorMask;
    public Transform groundCheck;
    public bool isGrounded;

    [SyncVar]
    public bool isObject;
    [SyncVar(hook = nameof(ChangeColliderDimensions))]
    public Vector3 colliderDimensions = new Vector3(1f, 2f, 1f);

    //Players tings
    [SerializeField] TextMeshProUGUI colliderText;
    [SerializeField] GameObject vfx;
    [SerializeField] BoxCollider m_collider;

    int layerMask;

    Vector2 move;
    Vector2 rotate;

    void Awake()
    {
        inputs = new InputActions();
        inputs.Normal.Walk.performed += ctx => move = ctx.ReadValue<Vector2>();
        inputs.Normal.Walk.canceled += _ => move = Vector2.zero;

        layerMask = ~LayerMask.GetMask("Player");
    }

    void Start()
    {
        if (!isLocalPlayer)
        {
            Destroy(_camera);
            return;
        }
        
        rb = GetComponent<Rigidbody>();
    }

    void Update()
    {
        if (!isLocalPlayer) return;

        if (hasAuthority)
        {
            Move();
        }
    }

    public void Move()
    {
        Vector3 movement = new Vector3(move.x, 0, move.y);

        // Only the camera parent's yaw is used, so pitch never tilts movement.
        Quaternion rotation = Quaternion.Euler(0, camParent.rotation.eulerAngles.y, 0);
        Vector3 forward = rotation * Vector3.forward;

        Vector3 direction = rotation * Vector3.right * movement.x + forward * movement.z;
        // Velocity is overwritten each frame with gravity plus the normalized direction times 26.1
        // (9 * 2.9), so diagonals are no faster; with no input the normalized zero vector stays
        // zero and only gravity applies.
        rb.velocity = Physics.gravity + direction.normalized * speed * 2.9f;
    }

    public void Rotate(Vector3 v)
    {
        transform.Rotate(v, Space.World);
    }
    
    void ChangeColliderDimensions(Vector3 old, Vector3 news)
    {
        m_collider.size = colliderDimensions;
        // Centering at half the height puts the bottom at local y 0; a size of (1, 2, 1) gives a
        // center y of 1.
        m_collider.center = new Vector3(m_collider.center.x, m_collider.size.y / 2, m_collider.center.z);

        colliderText.text = colliderDimensions.ToString();
    }

    void OnEnable()
    {
        inputs.Normal.Enable();
    }

    void OnDisable()
    {
        inputs.Normal.Disable();
    }

    public bool NetworkisObject
    {
        set => isObject = value;
    }

    public Vector3 NetworkcolliderDimensions
    {
        set
        {
            Vector3 old = colliderDimensions;
            colliderDimensions = value;
            if (!old.Equals(value)) ChangeColliderDimensions(old, value);
        }
    }

    public int ToInt(bool value)
    {
        return value ? 1 : 0;
    }
}
