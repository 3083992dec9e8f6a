/*
 * Tracks grounding by counting colliders inside this trigger and copies count >= 1 into the
 * player's isGrounded each frame; pressing jump zeroes the count.
 */
using UnityEngine;

public class CheckGround : MonoBehaviour
{
    public int count;
    InputActions input;

    [SerializeField] PlayerMovement pm;

    private void Awake()
    {
        input = new InputActions();
        input.Normal.Jump.started += _ => count = 0;
    }

    private void Update()
    {
        if(count >= 1)
        {
            pm.isGrounded = true;
            return;
        }

        pm.isGrounded = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        count++;
    }

    private void OnTriggerExit(Collider other)
    {
        // The guard keeps count from going negative after the jump reset.
        if (count > 0) count--;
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
